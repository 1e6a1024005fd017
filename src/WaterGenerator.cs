/*
 * Keeps a row of maxObjectsAhead randomly chosen prefab instances laid end to end along local
 * forward, and moves them by velocity each frame. Once the front piece passes behind the main
 * camera, it is recycled to the end of the row. Start fills the row and subscribes to
 * Avatar.onDeath, which OnDestroy undoes. After a death, slowdown falls from 1 to 0 at
 * slowdownSpeed per second, easing the motion to a stop. Spacing uses each mesh's z extent times
 * its local y scale.
 */
using UnityEngine;

public class WaterGenerator : MonoBehaviour {
	
	public int maxObjectsAhead = 4;
	
	public Vector3 velocity; //forward velocity of the waterfall
	public float slowdownSpeed;
	
	private float slowdown = 1;
	
	
	public GameObject[] prefabs;
	
	private GameObject[] currentObjects;
	
	bool avatarIsDead;
	void Start () {
		avatarIsDead = false;
		Avatar.onDeath += OnDeath;
		
		
		
		currentObjects = new GameObject[maxObjectsAhead];
		Vector3 nextPos = Vector3.zero;
		
		
		for (int i = 0; i < maxObjectsAhead; i++)
		{
			GameObject pPrefab = prefabs[Random.Range(0,prefabs.Length)];
			// Pieces are spaced by half-lengths: the previous piece's extent is added after it is
			// placed and the new piece's extent before, so centres sit extent A plus extent B
			// apart; for example, extents 5 and 3 put the second centre at z 8.
			if (i != 0)
				nextPos += Vector3.forward*pPrefab.GetComponent<MeshFilter>().sharedMesh.bounds.extents.z*pPrefab.transform.localScale.y;
			currentObjects[i] = (Instantiate(pPrefab) as GameObject);
			currentObjects[i].transform.parent = transform;
			currentObjects[i].transform.localRotation = pPrefab.transform.rotation;
			currentObjects[i].transform.localPosition = nextPos;
			
			float aDist = pPrefab.GetComponent<MeshFilter>().sharedMesh.bounds.extents.z*pPrefab.transform.localScale.y;
			nextPos += Vector3.forward*aDist;
		}
	}

	private void OnDestroy()
	{
		Avatar.onDeath -= OnDeath;	
	}
	
	void OnDeath()
	{
		avatarIsDead = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (avatarIsDead)
		{
			slowdown -= slowdownSpeed*Time.deltaTime;
			slowdown = Mathf.Clamp01(slowdown);
		}
		
		foreach(GameObject pObject in currentObjects)
		{
			//move our item downwards down
			pObject.transform.position += velocity*slowdown*Time.deltaTime;
		}
		
		
		//if our first item is down the bottom, move it to the end
		int pFirst = 0;
		//move first one
		if (currentObjects[pFirst].transform.position.z < Camera.main.transform.position.z )
		{
			// The front piece is compared in world z against the main camera; once it is behind,
			// it is destroyed and the remaining pieces shift down one slot.
			Destroy(currentObjects[0]);
			//move objects down by 1
			for(int i = 0; i < maxObjectsAhead-1; i++)
			{
				
				currentObjects[i] = currentObjects[i+1];
			}
			//generate new object
			
			GameObject pPrefab = prefabs[Random.Range(0,prefabs.Length)];
			//assuming prefab is pre-scaled, we will use bounds to find the anchor
			float aDist = currentObjects[maxObjectsAhead-2].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z*currentObjects[maxObjectsAhead-2].transform.localScale.y;
			// Uses the same centre-to-centre spacing as Start, measured from the current position
			// of the piece that is now second to last.
			aDist += pPrefab.GetComponent<MeshFilter>().sharedMesh.bounds.extents.z*pPrefab.transform.localScale.y;
			
			Vector3 aLastPos = currentObjects[maxObjectsAhead-2].transform.localPosition;
			Vector3 aPos = aLastPos + Vector3.forward*aDist;
			currentObjects[maxObjectsAhead-1] = (Instantiate(pPrefab) as GameObject);
			currentObjects[maxObjectsAhead-1].transform.parent = transform;
			currentObjects[maxObjectsAhead-1].transform.localRotation = pPrefab.transform.rotation;
			currentObjects[maxObjectsAhead-1].transform.localPosition = aPos;
		}
		
	}
}

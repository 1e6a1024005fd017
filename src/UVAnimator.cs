/*
 * Scrolls the main texture of every renderer on this object and its children, using one random
 * speed per axis chosen in Start between minSpeed and maxSpeed.
 */
using UnityEngine;

public class UVAnimator : MonoBehaviour {
	public Vector2 minSpeed;
	public Vector2 maxSpeed;
	Vector2 speed;
	
	Renderer[] renderers;
	
	
	// Use this for initialization
	void Start () {
		speed.x = Random.Range(minSpeed.x, maxSpeed.x);
		speed.y = Random.Range(minSpeed.y, maxSpeed.y);
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		foreach(Renderer aRenderer in renderers)
		{
			Vector2 offset = aRenderer.material.mainTextureOffset;
			offset += speed * Time.deltaTime;
			// Subtracting the floor wraps each axis into [0,1); for example, 1.25 becomes 0.25 and
			// -0.25 becomes 0.75.
			if (offset.x > 0)
				offset.x -= Mathf.Floor(offset.x);
			else if (offset.x < 0)
				offset.x -= Mathf.Floor(offset.x);
			if (offset.y > 0)
				offset.y -= Mathf.Floor(offset.y);
			else if (offset.y < 0)
				offset.y -= Mathf.Floor(offset.y);
			
			aRenderer.material.mainTextureOffset = offset;
		}
	}
}

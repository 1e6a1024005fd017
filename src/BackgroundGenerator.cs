/*
 * Builds an endless vertical column of randomly chosen background pieces that scrolls past the
 * camera. Each prefab gets a pool of hidden instances. Start creates the pools and stacks
 * maxObjectsAhead pieces end to end. Whenever the middle piece falls below the camera, Update
 * hides the bottom piece, shifts the window down, and places a new random piece on top. A piece
 * counts as free while its renderers are disabled. Each piece's half-height is its mesh bounds
 * extents.z scaled by its localScale.y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGenerator : MonoBehaviour
{
    public GameObject[] prefabs;
    public int maxObjectsAhead = 4;
    /// <summary>
    /// One array per prefab, in the same order as prefabs.
    /// </summary>
    private List<GameObject[]> pool = new List<GameObject[]>();
    /// <summary>
    /// The visible window, ordered from bottom to top. maxObjectsAhead must be at least 2 for
    /// Update's indexing.
    /// </summary>
    private GameObject[] currentObjects;
    public bool useScale;
    public Vector2 randomScaleMinMax;
    public float scaleSpeed;
    /// <summary>
    /// One x-scale shared by every piece of this generator, chosen once in Start.
    /// </summary>
    private float randScale;

    private void ApplyScale(GameObject obj)
    {
        Vector3 localScale = obj.transform.localScale;
        localScale.x = this.randScale;
        obj.transform.localScale = localScale;
    }

    /// <summary>
    /// Returns the first pooled instance whose first child renderer is disabled, and re-enables all
    /// its renderers. Snow renderers are recolored with Showroom.snow on every reuse. When no
    /// instance is free, a new one is created and returned, but it is not added to the pool.
    /// </summary>
    private GameObject GetInstance(int index)
    {
        foreach (GameObject pooled in this.pool[index])
        {
            if (!pooled.GetComponentInChildren<Renderer>().enabled)
            {
                foreach (Renderer renderer in pooled.GetComponentsInChildren<Renderer>())
                {
                    renderer.enabled = true;
                    if (renderer.gameObject.tag == "Snow")
                    {
                        renderer.material.color = Showroom.snow;
                    }
                }
                return pooled;
            }
        }
        Debug.LogError("nope, nope, nope, nope");
        GameObject created = Instantiate(this.prefabs[index]) as GameObject;
        created.transform.parent = base.transform;
        created.transform.localRotation = this.prefabs[index].transform.rotation;
        this.ApplyScale(created);
        foreach (Renderer renderer in created.GetComponentsInChildren<Renderer>())
        {
            if (renderer.gameObject.tag == "Snow")
            {
                renderer.material.color = Showroom.snow;
            }
        }
        return created;
    }

    /// <summary>
    /// Returns a piece to its pool by hiding it. GetInstance treats any hidden instance as free.
    /// </summary>
    private void MarkDeleted(GameObject obj)
    {
        foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = false;
        }
    }

    private void Start()
    {
        if (this.useScale)
        {
            this.randScale = UnityEngine.Random.Range(this.randomScaleMinMax.x, this.randomScaleMinMax.y);
        }
        else
        {
            this.randScale = 1f;
        }
        foreach (GameObject prefab in this.prefabs)
        {
            // Twice the window size, so hidden and visible pieces of one prefab can coexist.
            GameObject[] instances = new GameObject[this.maxObjectsAhead * 2];
            for (int j = 0; j < this.maxObjectsAhead * 2; j++)
            {
                instances[j] = Instantiate(prefab) as GameObject;
                instances[j].transform.parent = base.transform;
                instances[j].transform.localRotation = prefab.transform.rotation;
                this.ApplyScale(instances[j]);
                foreach (Renderer renderer in instances[j].GetComponentsInChildren<Renderer>())
                {
                    renderer.enabled = false;
                }
            }
            this.pool.Add(instances);
        }
        this.currentObjects = new GameObject[this.maxObjectsAhead];
        Vector3 position = Vector3.zero;
        for (int i = 0; i < this.maxObjectsAhead; i++)
        {
            int prefabIndex = UnityEngine.Random.Range(0, this.prefabs.Length);
            // Each new piece sits the previous piece's half-height plus its own half-height above
            // the previous one, so their edges meet. With half-heights 3 then 5, the pieces are
            // placed at 0 and 8.
            if (i != 0)
            {
                position += Vector3.up * this.prefabs[prefabIndex].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[prefabIndex].transform.localScale.y;
            }
            this.currentObjects[i] = this.GetInstance(prefabIndex);
            this.currentObjects[i].transform.localPosition = position;
            float halfHeight = this.prefabs[prefabIndex].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[prefabIndex].transform.localScale.y;
            position += Vector3.up * halfHeight;
        }
    }

    private void Update()
    {
        // With maxObjectsAhead = 4, the trigger is the piece at index 2.
        int index = this.maxObjectsAhead / 2;
        if (this.currentObjects[index].transform.position.y < Camera.main.transform.position.y)
        {
            this.MarkDeleted(this.currentObjects[0]);
            for (int i = 0; i < this.maxObjectsAhead - 1; i++)
            {
                this.currentObjects[i] = this.currentObjects[i + 1];
            }
            int prefabIndex = UnityEngine.Random.Range(0, this.prefabs.Length);
            // Uses the instance's localScale.y. ApplyScale only changes x, so that value is still
            // the prefab's.
            float distance = this.currentObjects[this.maxObjectsAhead - 2].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.currentObjects[this.maxObjectsAhead - 2].transform.localScale.y;
            distance += this.prefabs[prefabIndex].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[prefabIndex].transform.localScale.y;
            Vector3 lastPosition = this.currentObjects[this.maxObjectsAhead - 2].transform.localPosition;
            this.currentObjects[this.maxObjectsAhead - 1] = this.GetInstance(prefabIndex);
            this.currentObjects[this.maxObjectsAhead - 1].transform.localPosition = lastPosition + Vector3.up * distance;
        }
    }
}

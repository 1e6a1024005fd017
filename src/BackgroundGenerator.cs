using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGenerator : MonoBehaviour
{
    public GameObject[] prefabs;
    public int maxObjectsAhead = 4;
    private List<GameObject[]> pool = new List<GameObject[]>();
    private GameObject[] currentObjects;
    public bool useScale;
    public Vector2 randomScaleMinMax;
    public float scaleSpeed;
    private float randScale;

    private void ApplyScale(GameObject obj)
    {
        Vector3 localScale = obj.transform.localScale;
        localScale.x = this.randScale;
        obj.transform.localScale = localScale;
    }

    private GameObject GetInstance(int index)
    {
        GameObject[] array = this.pool[index];
        GameObject[] array2 = array;
        int i = 0;
        while (i < array2.Length)
        {
            GameObject gameObject = array2[i];
            if (!gameObject.GetComponentInChildren<Renderer>().enabled)
            {
                Renderer[] componentsInChildren = gameObject.GetComponentsInChildren<Renderer>();
                Renderer[] array3 = componentsInChildren;
                for (int j = 0; j < array3.Length; j++)
                {
                    Renderer renderer = array3[j];
                    renderer.enabled = true;
                    if (renderer.gameObject.tag == "Snow")
                    {
                        renderer.material.color = Showroom.snow;
                    }
                }
                return gameObject;
            }
            i++;
        }
        Debug.LogError("nope, nope, nope, nope");
        GameObject gameObject2 = UnityEngine.Object.Instantiate(this.prefabs[index]) as GameObject;
        gameObject2.transform.parent = base.transform;
        gameObject2.transform.localRotation = this.prefabs[index].transform.rotation;
        this.ApplyScale(gameObject2);
        foreach (Renderer renderer2 in gameObject2.GetComponentsInChildren<Renderer>())
        {
            if (renderer2.gameObject.tag == "Snow")
            {
                renderer2.material.color = Showroom.snow;
            }
        }
        return gameObject2;
    }

    private void MarkDeleted(GameObject obj)
    {
        Renderer[] componentsInChildren = obj.GetComponentsInChildren<Renderer>();
        Renderer[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Renderer renderer = array[i];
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
        GameObject[] array = this.prefabs;
        for (int i = 0; i < array.Length; i++)
        {
            GameObject gameObject = array[i];
            GameObject[] array2 = new GameObject[this.maxObjectsAhead * 2];
            for (int j = 0; j < this.maxObjectsAhead * 2; j++)
            {
                array2[j] = (UnityEngine.Object.Instantiate(gameObject) as GameObject);
                array2[j].transform.parent = base.transform;
                array2[j].transform.localRotation = gameObject.transform.rotation;
                this.ApplyScale(array2[j]);
                Renderer[] componentsInChildren = array2[j].GetComponentsInChildren<Renderer>();
                Renderer[] array3 = componentsInChildren;
                for (int k = 0; k < array3.Length; k++)
                {
                    Renderer renderer = array3[k];
                    renderer.enabled = false;
                }
            }
            this.pool.Add(array2);
        }
        this.currentObjects = new GameObject[this.maxObjectsAhead];
        Vector3 vector = Vector3.zero;
        for (int l = 0; l < this.maxObjectsAhead; l++)
        {
            int num = UnityEngine.Random.Range(0, this.prefabs.Length);
            if (l != 0)
            {
                vector += Vector3.up * this.prefabs[num].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[num].transform.localScale.y;
            }
            this.currentObjects[l] = this.GetInstance(num);
            this.currentObjects[l].transform.localPosition = vector;
            float num2 = this.prefabs[num].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[num].transform.localScale.y;
            vector += Vector3.up * num2;
        }
    }

    private void Update()
    {
        int index = this.maxObjectsAhead / 2;
        if (this.currentObjects[index].transform.position.y < Camera.main.transform.position.y)
        {
            this.MarkDeleted(this.currentObjects[0]);
            for (int i = 0; i < this.maxObjectsAhead - 1; i++)
            {
                this.currentObjects[i] = this.currentObjects[i + 1];
            }
            int num = UnityEngine.Random.Range(0, this.prefabs.Length);
            float num2 = this.currentObjects[this.maxObjectsAhead - 2].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.currentObjects[this.maxObjectsAhead - 2].transform.localScale.y;
            num2 += this.prefabs[num].GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * this.prefabs[num].transform.localScale.y;
            Vector3 localPosition = this.currentObjects[this.maxObjectsAhead - 2].transform.localPosition;
            Vector3 localPosition2 = localPosition + Vector3.up * num2;
            this.currentObjects[this.maxObjectsAhead - 1] = this.GetInstance(num);
            this.currentObjects[this.maxObjectsAhead - 1].transform.localPosition = localPosition2;
        }
    }
}

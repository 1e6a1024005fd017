/*
 * Holds the avatar prefabs and exposes them statically through This, set in OnEnable. Converts
 * between prefab names and indices, and draws a random unowned prefab from three stages bounded by
 * firstUpTo and secondUpTo, earlier stages first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skins : MonoBehaviour {
    public GameObject jellyBro;
    public float jellyHeight;
    /// <summary>
    /// Stage order: indices below firstUpTo form stage one, up to secondUpTo stage two, the rest
    /// stage three.
    /// </summary>
    public GameObject[] jelly;
    public int firstUpTo;
    public int secondUpTo;
    public float offset;

    public static Skins This;

    public static int count { get { return This.jelly.Length; } }
    public static GameObject Get(int index) { return This.jelly[index]; }

    public static GameObject GetRandom(List<int> alreadyOwned)
    {
        return This.GetRandomImpl(alreadyOwned);
    }

    /// <summary>
    /// Returns the first prefab with that exact name, or -1 when none matches.
    /// </summary>
    public static int NameToIndex(string name)
    {
        for (int i = 0; i < This.jelly.Length; ++i)
        {
            if (This.jelly[i].name == name)
                return i;
        }
        return -1;
    }

    public static string IndexToName(int index)
    {
        return This.jelly[index].name;
    }

    /// <summary>
    /// An earlier stage wins while it has any unowned prefab: with firstUpTo 3, secondUpTo 6 and 0,
    /// 1, 2 owned, the pick comes from indices 3 to 5. Returns null once every prefab is owned.
    /// </summary>
    private GameObject GetRandomImpl(List<int> alreadyOwned)
    {
        var firstStage = new List<GameObject>();
        var secondStage = new List<GameObject>();
        var thirdStage = new List<GameObject>();


        for (int i = 0; i < firstUpTo; ++i)
        {
            bool notOwned = true;
            foreach (var owned in alreadyOwned)
            {
                if(owned == i)
                {
                    notOwned = false;
                    break;
                }
            }
            if(notOwned)
                firstStage.Add(jelly[i]);
        }


        for (int i = firstUpTo; i < secondUpTo; ++i)
        {
            bool notOwned = true;
            foreach (var owned in alreadyOwned)
            {
                if (owned == i)
                {
                    notOwned = false;
                    break;
                }
            }
            if (notOwned)
                secondStage.Add(jelly[i]);
        }

        for (int i = secondUpTo; i < jelly.Length; ++i)
        {
            bool notOwned = true;
            foreach (var owned in alreadyOwned)
            {
                if (owned == i)
                {
                    notOwned = false;
                    break;
                }
            }
            if (notOwned)
                thirdStage.Add(jelly[i]);
        }

        if(firstStage.Count != 0)
        {
            var rnd = Random.Range(0, firstStage.Count);
            return firstStage[rnd];
        }

        if(secondStage.Count != 0)
        {
            var rnd = Random.Range(0, secondStage.Count);
            return secondStage[rnd];
        }

        if(thirdStage.Count != 0)
        {
            var rnd = Random.Range(0, thirdStage.Count);
            return thirdStage[rnd];
        }

        return null;
    }

    public static float jellyOffset { get { return This.offset; } }

    
    private void OnEnable()
    {
        This = this;
    }
}

/*
 * Caches every prefab in the Effect resources folder by name and spawns copies at a position. Init
 * must run once before Play, and an unknown name throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effect
{
    private static Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

    public static void Init()
    {
        GameObject[] effectArray = Resources.LoadAll<GameObject>("Effect");
        for (int i = 0; i < effectArray.Length; i++)
        {
            effectDic.Add(effectArray[i].name, effectArray[i]);
        }
    }

    public static void Play(string name, Vector3 pos)
    {
        GameObject obj = effectDic[name];
        Object.Instantiate(obj, pos, obj.transform.rotation);
    }
}

/*
 * Loads question entries and answer texts from two bundled JSON lists and draws ten distinct
 * random numbers, all in Init. Questions are kept in file order and read by position. Answer texts
 * are keyed by their id, and the drawn numbers are read through GetNum.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class FAQManage
{
    private static List<FAQObject> FAQList = new List<FAQObject>();
    private static Dictionary<int, FAQContent> FAQContents = new Dictionary<int, FAQContent>();
    private static int[] Num = new int[10];

    public static FAQObject GetFAQObject(int id)
    {
        return FAQList[id];
    }

    public static FAQContent GetFAQContent(int id)
    {
        return FAQContents[id];
    }

    public static int GetNum(int id)
    {
        return Num[id];
    }

    public static void Init()
    {
        TextAsset text = Resources.Load<TextAsset>("GameFiles/FAQList");
        ArrayList array = (ArrayList)NGUIJson.jsonDecode(text.text);

        for (int i = 0; i < array.Count; i++)
        {
            Hashtable table = (Hashtable)array[i];

            int id = int.Parse(table["id"].ToString());
            int ans_a = int.Parse(table["ans_a"].ToString());
            int ans_b = int.Parse(table["ans_b"].ToString());
            int ans_c = int.Parse(table["ans_c"].ToString());

            FAQList.Add(new FAQObject(id, ans_a, ans_b, ans_c));
        }

        TextAsset str_text = Resources.Load<TextAsset>("GameFiles/FAQStr");
        ArrayList str_array = (ArrayList)NGUIJson.jsonDecode(str_text.text);

        for (int i = 0; i < str_array.Count; i++)
        {
            Hashtable table = (Hashtable)str_array[i];

            int id = int.Parse(table["id"].ToString());
            string str = table["text"].ToString();
            
            // An answer counts as correct only when its code field is the string "1".
            bool IsCorrect = table["code"].ToString().Equals("1");

            FAQContents.Add(id, new FAQContent(id, str, IsCorrect));
        }
        GetNumber();
    }

    /// <summary>
    /// Rejection sampling: a draw that equals any earlier entry is drawn again in the same slot, so
    /// the ten values stay distinct within 0 to 199, since Range excludes its int maximum. If
    /// Num[0] is 7 and slot 1 also draws 7, the loop breaks at j = 0, i stays 1, and slot 1 is
    /// drawn again.
    /// </summary>
    private static void GetNumber()
    {
        int i = 0;
        while (i < 10)
        {
            Num[i] = UnityEngine.Random.Range(0, 200);
            int j = 0;
            for (; j < i; j++)
            {
                if (Num[j] == Num[i]) { break; }
            }
            if (j == i) { i++; }
        }
    }

}

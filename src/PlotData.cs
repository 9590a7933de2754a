using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chapter's bundle, copied to dynamicPath by DataBase.FileConfig: its steps, choices, buttons,
/// texts, art and roles, and the progress kept beside it in Progress.txt.
/// </summary>
public class PlotData
{
    private static AssetBundle bundle;
    private static Story story;
    private static string progressPath;
    private static Hashtable progress;

    private static Dictionary<int, BaseObject> baseEvents = new Dictionary<int, BaseObject>();
    private static Dictionary<int, SelectObject> chooses = new Dictionary<int, SelectObject>();
    private static Dictionary<int, BtnObject> btns = new Dictionary<int, BtnObject>();
    private static Dictionary<int, string> texts = new Dictionary<int, string>();
    private static Dictionary<byte, Role> roles = new Dictionary<byte, Role>();

    public static void Load(Story curStory)
    {
        story = curStory;
        string path = DataBase.dynamicPath + "/GameAsset/story_" + story.id + "/";
        bundle = AssetBundle.LoadFromFile(path + "data");
        progressPath = path + "Progress.txt";
        progress = (Hashtable)NGUIJson.jsonDecode(ES2.Load<string>(progressPath));

        baseEvents.Clear();
        foreach (Hashtable t in List("BaseEvent"))
        {
            ArrayList roleList = (ArrayList)t["roles"];
            RoleObject[] stepRoles = new RoleObject[3];
            for (int i = 0; i < 3; i++)
            {
                Hashtable r = (Hashtable)roleList[i];
                if (r != null)
                {
                    stepRoles[i] = new RoleObject(Byte(r, "roleId"), Byte(r, "phizId"), float.Parse(r["ratio"].ToString()),
                        Position(r["rolePos"]), Position(r["movePos"]));
                }
            }
            BaseObject step = new BaseObject(Int(t, "id"), Int(t, "chooseID"), Int(t, "nextId"), Byte(t, "bgId"), Byte(t, "musicId"),
                stepRoles, t["widget"].ToString(), t["effect"].ToString(), Byte(t, "soundId"), Int(t, "textId"), Byte(t, "curRole"),
                t["eventId"].ToString());
            baseEvents[step.id] = step;
        }

        chooses.Clear();
        foreach (Hashtable t in List("Choose"))
        {
            ArrayList ids = (ArrayList)t["btns"];
            int[] btnIds = new int[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                btnIds[i] = int.Parse(ids[i].ToString());
            }
            chooses[Int(t, "id")] = new SelectObject(Int(t, "id"), Byte(t, "bgId"), Byte(t, "musicId"), btnIds);
        }

        btns.Clear();
        foreach (Hashtable t in List("Btn"))
        {
            btns[Int(t, "id")] = new BtnObject(Int(t, "id"), Int(t, "nextId"), Byte(t, "uiBoxId"), Int(t, "textId"),
                Byte(t, "soundId"), Int(t, "eventId"), Int(t, "score"));
        }

        texts.Clear();
        foreach (Hashtable t in List("Text"))
        {
            texts[Int(t, "id")] = t["text"].ToString();
        }

        // Each role waits off screen until a step brings it on.
        roles.Clear();
        foreach (string id in story.roles.Split(','))
        {
            GameObject go = NGUITools.AddChild(ViewDialog.RoleContainer.gameObject, bundle.LoadAsset<GameObject>("role_" + id));
            go.name = "role_" + id;
            go.transform.position = Vector3.one * 100;
            roles[byte.Parse(id)] = go.GetComponent<Role>();
        }
    }

    public static void Unload()
    {
        foreach (Role role in roles.Values)
        {
            Object.Destroy(role.gameObject);
        }
        roles.Clear();
        if (bundle != null)
        {
            bundle.Unload(true);
        }
    }

    private static ArrayList List(string name)
    {
        return (ArrayList)NGUIJson.jsonDecode(bundle.LoadAsset<TextAsset>(name).text);
    }

    private static int Int(Hashtable t, string key)
    {
        return int.Parse(t[key].ToString());
    }

    private static byte Byte(Hashtable t, string key)
    {
        return byte.Parse(t[key].ToString());
    }

    private static Vector3 Position(object value)
    {
        ArrayList xy = (ArrayList)value;
        return new Vector3(float.Parse(xy[0].ToString()), float.Parse(xy[1].ToString()));
    }

    public static BaseObject GetBaseEvent(int id)
    {
        return baseEvents[id];
    }

    public static SelectObject GetChoose(int id)
    {
        return chooses[id];
    }

    public static BtnObject GetBtn(int id)
    {
        return btns[id];
    }

    public static string GetText(int id)
    {
        return texts[id];
    }

    public static Texture GetImage(byte id)
    {
        return bundle.LoadAsset<Texture>("bg_" + id);
    }

    public static Texture GetWidget(int id)
    {
        return bundle.LoadAsset<Texture>("widget_" + id);
    }

    public static Role GetRole(byte id)
    {
        return roles[id];
    }

    public static void SetChooseProgress(int id)
    {
        Mark("choose", id);
    }

    /// <summary>
    /// The chapter's completion is the share of its buttons ever chosen.
    /// </summary>
    public static void SetBtnProgress(int id)
    {
        Mark("btn", id);
        story.complete = ((ArrayList)progress["btn"]).Count * 100 / btns.Count;
    }

    /// <summary>
    /// A choice can be skipped to once it was reached before.
    /// </summary>
    public static bool ChooseVailable(int id)
    {
        return ((ArrayList)progress["choose"]).Contains((double)id);
    }

    private static void Mark(string key, int id)
    {
        ArrayList list = (ArrayList)progress[key];
        if (!list.Contains((double)id))
        {
            list.Add((double)id);
            ES2.Save(NGUIJson.jsonEncode(progress), progressPath);
        }
    }
}

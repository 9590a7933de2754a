// Stand-in for NGUI: widgets that keep their values, buttons and their click delegates, panels, inputs and NGUITools.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    int widgetHeight = 100;
    public virtual int height { get { return widgetHeight; } set { widgetHeight = value; } }
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    /// <summary>22 for each line of the text.</summary>
    public override int height { get { return 22 * Math.Max(1, text.Split('\n').Length); } }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UI2DSprite : UIWidget { }

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIProgressBar : MonoBehaviour
{
    float current;
    /// <summary>Kept within 0..1, as the UI kit does.</summary>
    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    internal override Component CopyTo(GameObject go)
    {
        UIButton copy = (UIButton)base.CopyTo(go);
        copy.onClick = new List<EventDelegate>(onClick);
        return copy;
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        list.Add(new EventDelegate(call));
    }

    public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

/// <summary>Shows the text on its label at once.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public void ResetToBeginning(string text) { GetComponent<UILabel>().text = text; }
}

public static class NGUITools
{
    /// <summary>A deep copy of the prefab under the parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Engine.Copy(prefab, parent.transform);
    }

    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t) UnityEngine.Object.Destroy(child.gameObject);
    }
}

public static class NGUIDebug
{
    public static void Log(params object[] objs) { Console.Error.WriteLine(string.Join(" ", objs)); }
}

/*
 * Shows and hides the GamePanel/LoadPanel object, finding it on the first Open, so Open must run
 * before Close.
 */
using UnityEngine;

public class ViewLoad
{
    static bool isInit;
    static GameObject Panel;
    public ViewLoad()
    {
        
    }

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }

    public static void Close()
    {
        Panel.SetActive(false);
    }

    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/LoadPanel").gameObject;
    }
}

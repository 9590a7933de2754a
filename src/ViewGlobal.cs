/*
 * Caches the tagged UIRoot and Logic objects and the UI camera for the other views, then
 * initialises ViewMsg. Views that read ViewGlobal.UIRoot need Init to have run first.
 */
using UnityEngine;

public class ViewGlobal
{
    // NGUI全局性物体
    public static Camera UICamera;
    public static GameObject UIRoot;
    public static GameObject Logic;
    public static int ViewWidth = 480;
    public static int ViewHeight = 320;
    public static void Init()
    {
        UIRoot = GameObject.FindWithTag("UIRoot");
        Logic = GameObject.FindWithTag("Logic");
        UICamera = UIRoot.transform.Find("Camera").GetComponent<Camera>();

        ViewMsg.Init();
    }
}

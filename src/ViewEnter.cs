/*
 * Plays the entry splash. The BG sprite tweens to opaque white over one second, then to
 * transparent over half a second, and the panel hides itself when that finishes.
 */
using UnityEngine;
using DG.Tweening;

public class ViewEnter : MonoBehaviour
{
    private static bool isInit;
    private static GameObject Panel;
    private static GameObject UIRoot;
    private static UI2DSprite Enter = null;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        Change();
    }

    private static void Init()
    {
        if (!isInit)
        {
            isInit = true;
        
        // Finds UIRoot by tag itself instead of reading ViewGlobal.UIRoot.
        UIRoot = GameObject.FindWithTag("UIRoot");
        Panel = UIRoot.transform.Find("EnterPanel").gameObject;
        Enter = Panel.transform.Find("BG").GetComponent<UI2DSprite>();
        }
    }

    private static void Change()
    {
        DOTween.To(() => Enter.color, x => Enter.color = x ,Color.white, 1).OnComplete(Back);
    }

    private static void Back()
    {
        DOTween.To(() => Enter.color, x => Enter.color = x, new Color(1, 1, 1, 0), 0.5f).OnComplete(Close);
    }

    private static void Close()
    {
        Panel.SetActive(false);
    }
}

/*
 * Open shows ViewEnter at once and starts GameStart, which after 1.5 seconds finds LoginPanel
 * once, shows it and starts the main background music. Login shows the network box and hands off
 * to AndroidLogic.Instance.Login, while Option opens ViewOption. Close needs GameStart's Init to
 * have run.
 */
using System.Collections;
using UnityEngine;

public class ViewLogin
{
    static bool isInit;

    static GameObject Panel;

    static UIButton Btn_Login;

    public ViewLogin()
    {
        
    }

    public static void Open()
    {
        ViewEnter.Open();
        CoroutineRunner.StartCoroutineRunner(GameStart());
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
        Panel = ViewGlobal.UIRoot.transform.Find("LoginPanel").gameObject;

        Btn_Login = Panel.transform.Find("Btn_Login").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Login.onClick, ClickLogin);


        UIButton Btn_Option = Panel.transform.Find("Btn_Option").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Option.onClick, ClickOption);
    }

    static void ClickLogin()
    {
        ViewMsg.NetBoxShowTime();
        AndroidLogic.Instance.Login();
    }

    static void ClickOption()
    {
        ViewOption.Open();
    }

    public static IEnumerator GameStart()
    {
        // Panel lookup and the click bindings wait until this delay ends, so a Close during the
        // first 1.5 seconds finds no Panel.
        yield return new WaitForSeconds(1.5f);
        Init();
        Panel.SetActive(true);
                
        SoundManage.PlayBGM("sound_main");
        
    }
}

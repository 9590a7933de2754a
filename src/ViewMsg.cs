/*
 * A static message box, a floating tip and a network-busy box. Init is the only place the widgets
 * are found, so it must run before any other method. It has no run-once guard. Each open variant
 * shows the panel, picks which buttons are visible, pops Content in from zero scale with an
 * OutBack ease, and sets the label. Confirm handlers are rebound with Set, which drops handlers
 * left by an earlier open, before any caller callback is added.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ViewMsg
{
    static GameObject Panel = null;

    static Transform Content;
    static UILabel label;
    static UIButton btn_Confirm, btn_ConfirmCast, btn_Close;

    static GameObject Tip;
    static UILabel tipLabel;

    static GameObject netBox;
    static bool isShow;

    public ViewMsg()
    {
        
    }

    public static void SimpleOpen(string str)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(false);
        btn_ConfirmCast.gameObject.SetActive(false);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
        // Set drops any callback left on the button by an earlier open, so confirm only closes the
        // box.
        EventDelegate.Set(btn_Confirm.onClick, Close);
    }

    public static void SimpleOpen(string str, EventDelegate.Callback func)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(false);
        btn_ConfirmCast.gameObject.SetActive(false);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
        EventDelegate.Set(btn_Confirm.onClick, Close);
        // Add after Set means Close runs before func. The next open's Set removes this func again.
        EventDelegate.Add(btn_Confirm.onClick, func);
    }

    public static void CastGoldOpen(string str, int value, EventDelegate.Callback func)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(false);
        btn_Close.gameObject.SetActive(true);
        btn_ConfirmCast.gameObject.SetActive(true);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
        // The cost value is shown on the cast button. Only that button runs func; btn_Close only
        // closes the box, as bound in Init.
        btn_ConfirmCast.transform.Find("Value").GetComponent<UILabel>().text = value.ToString();
        EventDelegate.Set(btn_ConfirmCast.onClick, Close);
        EventDelegate.Add(btn_ConfirmCast.onClick, func);
    }

    public static void OpenWarn(string str)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(false);
        btn_ConfirmCast.gameObject.SetActive(false);
        // Confirm exits the application here; this variant never closes the box.
        EventDelegate.Set(btn_Confirm.onClick, Quit);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
    }

    public static void NetError(string str, EventDelegate.Callback func)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(false);
        btn_ConfirmCast.gameObject.SetActive(false);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
        EventDelegate.Set(btn_Confirm.onClick, Close);
        EventDelegate.Add(btn_Confirm.onClick, func);
    }

    public static void ShowTip(Vector3 pos, string str)
    {
        // Killing the tweens on the tip first stops an earlier tween's HideTip from hiding the new
        // tip mid-rise. Each tip rises 30 units over 0.7 s and is then hidden.
        DOTween.Kill(Tip.transform);
        Tip.SetActive(true);
        Tip.transform.position = pos;
        Tip.transform.DOLocalMoveY(30, 0.7f).SetRelative().OnComplete(HideTip);
        tipLabel.text = str;
    }

    public static void NetBoxEnable(bool value)
    {
        // isShow records an explicit request, so ShowTime's timer does not hide a box that code
        // wants kept open.
        isShow = value;
        netBox.SetActive(value);
    }

    public static void NetBoxShowTime()
    {
        CoroutineRunner.StartCoroutineRunner(ShowTime());
    }

    static IEnumerator ShowTime()
    {
        // Shows the box for five seconds, then hides it unless NetBoxEnable(true) was called in
        // the meantime.
        netBox.SetActive(true);
        yield return new WaitForSeconds(5);
        if (!isShow)
        {
            netBox.SetActive(false);
        }
    }

    static void HideTip()
    {
        Tip.SetActive(false);
    }

    public static void Init()
    {
        Panel = ViewGlobal.UIRoot.transform.Find("MsgPanel").gameObject;
        Content = Panel.transform.Find("Content");
        label = Content.Find("Label").GetComponent<UILabel>();
        btn_Confirm = Content.Find("btn_Confirm").GetComponent<UIButton>();
        btn_Close = Content.Find("btn_Close").GetComponent<UIButton>();
        btn_ConfirmCast = Content.Find("btn_ConfirmCast").GetComponent<UIButton>();
        EventDelegate.Set(btn_Close.onClick, Close);

        Tip = ViewGlobal.UIRoot.transform.Find("TipPanel").gameObject;
        tipLabel = Tip.transform.Find("Label").GetComponent<UILabel>();

        netBox = ViewGlobal.UIRoot.transform.Find("NetBox").gameObject;
    }


    static void Close()
    {
        Panel.SetActive(false);
    }

    static void Quit()
    {
        Application.Quit();
    }
}

/*
 * Debug overlay that shows the step, score, choose id and warnings, plus a jump tool that sends a
 * typed step id to DialogControl. Open shows the panel and the dialog's back-flow button only when
 * MainControl.DebugModel is set. The Show methods write to labels found in Init, so Open must have
 * run first.
 */
using UnityEngine;

public class ViewDebug : MonoBehaviour
{
    private static bool isInit;

    private static GameObject Panel;
    private static UILabel StepStr;
    private static UILabel Score;
    private static UILabel ChooseID;
    private static UILabel WarnStr;

    public static void Open()
    {
        Init();
        // Applied on every Open, so a change to DebugModel shows the next time Open runs.
        Panel.SetActive(MainControl.DebugModel);
        ViewDialog.EnableBackFlow(MainControl.DebugModel);
    }

    public static void Close()
    {
        Panel.SetActive(false);
    }

    private static void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DebugPanel").gameObject;
        StepStr = Panel.transform.Find("StepStr").GetComponent<UILabel>();
        Score = Panel.transform.Find("Score").GetComponent<UILabel>();
        ChooseID = Panel.transform.Find("ChooseID").GetComponent<UILabel>();
        WarnStr = Panel.transform.Find("WarnStr").GetComponent<UILabel>();
        UIButton JumpBtn = Panel.transform.Find("JumpTool/Jump").GetComponent<UIButton>();
        EventDelegate.Set(JumpBtn.onClick, DirectJump);
    }

    #region UI响应

    public static void ShowStep(string str)
    {
        StepStr.text = str;
    }

    public static void ShowScore(int value)
    {
        Score.text = "Score:" + value;
    }

    public static void ShowChooseID(int id)
    {
        ChooseID.text = "ChooseID:" + id;
    }

    public static void ShowWarn(string str)
    {
        WarnStr.text = "Err:" + str;
    }

    private static void DirectJump()
    {
        UIInput input = Panel.transform.Find("JumpTool/Input").GetComponent<UIInput>();
        // int.Parse throws on empty or non-numeric text, so the jump only happens for a
        // whole-number id.
        DialogControl.Instance.DirectJump(int.Parse(input.value));
    }
    #endregion
}

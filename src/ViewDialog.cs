/*
 * Drives the dialog screen of the plot: background, music, role sprites, an optional widget image
 * and a scrolling history of chat bubbles. ShowBegin redraws a whole scene from one step, while
 * ShowStep changes only what differs from the previous step, and both end in ShowChat. ShowChat
 * fills one live bubble and leaves a hidden clone of it in DialogArea, which the next call reveals
 * as history and scrolls to. offset holds the history height so far, and Clear resets it. The menu
 * and pause buttons forward to DialogControl, PlotManage and ViewNav.
 */
using UnityEngine;
using DG.Tweening;

public class ViewDialog
{
    private static bool isInit = false;

    private static GameObject Panel;
    private static GameObject PausePanel;
    private static UITexture curBg;
    private static UITexture widget;
    public static Transform RoleContainer;

    /// <summary>
    /// When set, ShowStep fades the new face in without copying the old one to preFace; ShowStep
    /// clears it at the end of each step.
    /// </summary>
    private static bool faceReset;

    private static GameObject Menu;
    private static UIButton btn_FastForward;
    private static UIButton btn_BackFlow;

    // 角色的话
    private static UIPanel DialogArea;//对话内容的父亲UI
    private static GameObject SourceItem;//预制体元素
    /// <summary>
    /// Running height of the history bubbles, used both to place the next revealed bubble and to
    /// scroll DialogArea.
    /// </summary>
    private static int offset;
    /// <summary>
    /// The clone made by the last ShowChat, still hidden; the next call shows it as history.
    /// </summary>
    private static GameObject preChatItem;
    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        // Also reapplies the debug panel and back-flow button state, which needs Init above to
        // have found btn_BackFlow.
        ViewDebug.Open();
    }

    private static void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DialogPanel").gameObject;
        RoleContainer = Panel.transform.Find("View/RoleContainer");
        curBg = Panel.transform.Find("View/BG").GetComponent<UITexture>();
        widget = Panel.transform.Find("View/Widget/Widget").GetComponent<UITexture>();
        DialogArea = Panel.transform.Find("DialogArea").GetComponent<UIPanel>();
        SourceItem = Panel.transform.Find("SourceItem").gameObject;
        UIButton ClickArea = Panel.transform.Find("ClickArea").GetComponent<UIButton>();
        EventDelegate.Set(ClickArea.onClick, ClickDialogArea);

        Menu = Panel.transform.Find("Menu").gameObject;
        UIButton btn_pause = Menu.transform.Find("btn_Pause").GetComponent<UIButton>();
        btn_BackFlow = Menu.transform.Find("btn_BackFlow").GetComponent<UIButton>();
        btn_FastForward = Menu.transform.Find("btn_FastForward").GetComponent<UIButton>();
        EventDelegate.Set(btn_pause.onClick, ClickPause);
        EventDelegate.Set(btn_BackFlow.onClick, ClickBackFlow);
        EventDelegate.Set(btn_FastForward.onClick, ClickFastForward);

        PausePanel = ViewGlobal.UIRoot.transform.Find("GamePanel/PausePanel").gameObject;
        UIButton btn_ReStart = PausePanel.transform.Find("btn_ReStart").GetComponent<UIButton>();
        UIButton btn_Home = PausePanel.transform.Find("btn_Home").GetComponent<UIButton>();
        UIButton btn_Close = PausePanel.transform.Find("btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn_ReStart.onClick, ReStart);
        EventDelegate.Set(btn_Home.onClick, QuitGame);
        EventDelegate.Set(btn_Close.onClick, PausePanelClose);
    }

    public static void EnableBackFlow(bool value)
    {
        btn_BackFlow.gameObject.SetActive(value);
    }
    private static void ClickDialogArea()
    {
        // Clicks advance the dialog only while ClickControl.canClick is true, and
        // ClickControl.Click is called after each advance.
        if (ClickControl.canClick)
        {
            DialogControl.Instance.ClickNext();
            ClickControl.Click();
        }
    }

    /// <summary>
    /// 开局显示整完整场景
    /// </summary>
    /// <param name="step"></param>
    public static void ShowBegin(BaseObject step)
    {
        Menu.SetActive(true);
        // Drops all history bubbles and zeroes offset, so a new scene starts with an empty chat
        // log.
        Clear();
        //bg
        curBg.mainTexture = PlotData.GetImage(step.bgId);
        SoundManage.MusicPlay(step.musicId);
        if (step.soundId != 0)
        {
            SoundManage.SoundPlay(step.soundId);
        }
        //清除画面上不存在的角色
        foreach (Transform t in RoleContainer)
        {
            // Every role is first parked far off screen; only the roles in this step are placed
            // again below.
            t.position = Vector3.one * 100;
        }

        //role
        for (int i = 0; i < step.roles.Length; i++)
        {
            RoleObject ro = step.roles[i];
            if (ro != null)
            {
                // posX is taken from the target position so ShowChat can aim the bubble arrow at
                // this role.
                PlotData.GetRole(ro.roleId).posX = ro.movePos.x;
                Transform roleTran = PlotData.GetRole(ro.roleId).transform;
                // ratio sets size and facing: x keeps its sign while y uses its absolute value, so
                // ratio -1 gives scale (-1, 1), a mirrored sprite.
                roleTran.localScale = new Vector3(ro.ratio, Mathf.Abs(ro.ratio));
                roleTran.Find("curFace").GetComponent<UISprite>().spriteName = ro.phizId.ToString();
                roleTran.localPosition = ro.rolePos;
                // Roles start at rolePos and slide to movePos over 0.3 seconds.
                roleTran.DOLocalMove(ro.movePos, 0.3f);
            }
        }

        // The text "null" means no widget; any other value is parsed as an integer widget id, so
        // it must be numeric.
        if (!step.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(step.widget));
            widget.gameObject.SetActive(true);
            widget.MakePixelPerfect();
        }
        else
            widget.gameObject.SetActive(false);

        string str = PlotData.GetText(step.textId);
        ShowChat(step, str);
    }

    /// <summary>
    /// 显示剧情对话
    /// </summary>
    public static void ShowStep(BaseObject curStep, BaseObject prevStep)
    {
        ViewDebug.ShowStep("当前ID: " + curStep.id + " 下一步ID：" + curStep.nextId + " 选择ID:" + curStep.chooseID + " 背景:" + curStep.bgId);
        //bg没变化的话就不做切换
        if (curStep.bgId != prevStep.bgId)
        {
            curBg.mainTexture = PlotData.GetImage(curStep.bgId);
            // Alpha is zeroed and tweened back to white over 0.5 seconds, so a changed background
            // fades in.
            curBg.color = new Color(1, 1, 1, 0);
            DOTween.To(() => curBg.color, x => curBg.color = x, Color.white, 0.5f);
        }
        //bgm没变化的话就不做切换
        if (curStep.musicId != prevStep.musicId)
        {
            SoundManage.MusicPlay(curStep.musicId);
        }
        if (curStep.soundId != 0)
        {
            SoundManage.SoundPlay(curStep.soundId);
        }
        //role
        for (int i = 0; i < 3; i++)
        {
            RoleObject curRo = curStep.roles[i];
            if (curRo != null)
            {
                PlotData.GetRole(curRo.roleId).posX = curRo.movePos.x;
                Transform curRoleTran = PlotData.GetRole(curRo.roleId).transform;
                curRoleTran.localScale = new Vector3(curRo.ratio, Mathf.Abs(curRo.ratio));
                //condition 1.这是第一次
                if (prevStep.roles[i] == null || curRo.roleId != prevStep.roles[i].roleId)
                {

                    //移走上一步的角色
                    if (prevStep.roles[i] != null && !OnStage(curStep, prevStep.roles[i]))
                    {
                        PlotData.GetRole(prevStep.roles[i].roleId).transform.position = Vector3.one * 100;
                    }
                    //不做动画
                    curRoleTran.Find("curFace").GetComponent<UISprite>().spriteName = curRo.phizId.ToString();
                }
                //2.出镜没有变化，但是表情图却变了
                else if (faceReset)
                {
                    UISprite face = curRoleTran.Find("curFace").GetComponent<UISprite>();
                    face.spriteName = curRo.phizId.ToString();
                    face.color = new Color(1, 1, 1, 0);
                    DOTween.To(() => face.color, x => face.color = x, Color.white, 0.3f);
                }
                //3.如果不是1是3，说明当前角色要切脸了
                else if (curRo.phizId != prevStep.roles[i].phizId)
                {
                    // The old face is copied to preFace under the new one, so fading curFace in
                    // from transparent gives a cross-fade.
                    curRoleTran.Find("preFace").GetComponent<UISprite>().spriteName = prevStep.roles[i].phizId.ToString();
                    UISprite face = curRoleTran.Find("curFace").GetComponent<UISprite>();
                    face.spriteName = curRo.phizId.ToString();
                    face.color = new Color(1, 1, 1, 0);
                    DOTween.To(() => face.color, x => face.color = x, Color.white, 0.3f);
                }
                //判断是否需要平移
                curRoleTran.localPosition = curRo.rolePos;
                if (curRo.rolePos != curRo.movePos)
                {
                    curRoleTran.DOLocalMove(curRo.movePos, 0.3f);
                }
            }
            else if (prevStep.roles[i] != null && !OnStage(curStep, prevStep.roles[i]))//如果上一步不是空的，隐藏角色
            {
                Role prevRole = PlotData.GetRole(prevStep.roles[i].roleId);
                prevRole.transform.position = Vector3.one * 100;
                // posX is set to -100, which ShowChat would use for the arrow if this role were
                // the speaker.
                prevRole.posX = -100;
            }
        }
        if (!curStep.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(curStep.widget));
            widget.gameObject.SetActive(true);
            widget.MakePixelPerfect();
        }
        else
            widget.gameObject.SetActive(false);
        //显示文字
        string str = PlotData.GetText(curStep.textId);
        ShowChat(curStep, str);
        //状态复位
        faceReset = false;
    }

    /// <summary>
    /// Whether the role stands in one of the step's places.
    /// </summary>
    private static bool OnStage(BaseObject step, RoleObject role)
    {
        return System.Array.Exists(step.roles, r => r != null && r.roleId == role.roleId);
    }

    private static void ShowChat(BaseObject step, string str)
    {
        if (preChatItem != null)
        {
            // Reveals the previous bubble as history at height offset; it grows in vertically
            // after 0.1 seconds.
            preChatItem.SetActive(true);
            preChatItem.transform.localPosition = new Vector3(-200, offset);
            preChatItem.transform.DOScaleY(0, 0.2f).SetEase(Ease.InSine).From().SetDelay(0.1f);
            // Killing the running tween first keeps quick clicks from stacking scroll moves; the
            // area then moves up by offset and its clip window shifts by the same amount, so the
            // newest history stays in view.
            DialogArea.transform.DOKill();
            DialogArea.transform.DOLocalMoveY(-64 - offset, 0.2f);
            DialogArea.clipOffset = new Vector2(0, -170 + offset);
        }

        // SourceItem itself is the live bubble for the current line; it is only copied further
        // down.
        GameObject go = SourceItem;
        UILabel lab = go.transform.Find("Label").GetComponent<UILabel>();
        lab.text = str;
        Transform arrow = go.transform.Find("Arrow");

        // curRole 0 means narration: a white bubble with no arrow.
        if (step.curRole != 0)
        {
            arrow.gameObject.SetActive(true);
            Role r = PlotData.GetRole(step.curRole);
            go.GetComponent<UISprite>().color = r.color;
            arrow.GetComponent<UISprite>().color = r.color;
            // The arrow points at the speaker: posX 200 puts it at x 160.
            arrow.localPosition = new Vector3(r.posX * 0.8f, -2);
        }
        else
        {
            go.GetComponent<UISprite>().color = Color.white;
            arrow.gameObject.SetActive(false);
        }

        //针对多行文本的情况，按行数扩展对话框高度
        int extendHeight = (lab.height / 22 - 1) * 20;
        go.transform.localPosition = new Vector3(-200, 40 + extendHeight);
        go.GetComponent<UISprite>().height = 66 + extendHeight;
        // The clone is the history copy of this line; it stays hidden with its arrow off until the
        // next ShowChat reveals it.
        GameObject item = NGUITools.AddChild(DialogArea.gameObject, SourceItem);
        preChatItem = item;
        item.SetActive(false);
        item.transform.Find("Arrow").gameObject.SetActive(false);
        // History spacing: a three-line label adds 60+3*15 = 105 to offset.
        int height = 60 + ((lab.height / 22) * 15);
        offset += height;
    }

    public static void Close()
    {
        Panel.SetActive(false);
        // Closes the debug overlay together with the dialog.
        ViewDebug.Close();
    }

    public static void HideMenu()
    {
        Menu.SetActive(false);
    }

    #region UIEvent

    private static void ClickPause()
    {
        PausePanel.SetActive(true);
    }
    private static void PausePanelClose()
    {
        PausePanel.SetActive(false);
    }

    private static void ReStart()
    {
        PausePanel.SetActive(false);
        PlotManage.Instance.Restart();
    }

    private static void QuitGame()
    {
        // Hides the dialog and the pause panel before DialogControl quits and the navigation view
        // opens.
        ViewDialog.Close();
        PausePanel.SetActive(false);
        DialogControl.Instance.QuitGame();
        ViewNav.Open();
        //进入导航界面时，显示广告
        AndroidLogic.Instance.ShowAD("1");
    }

    private static void ClickBackFlow()
    {
        DialogControl.Instance.BackFlow();
    }

    private static void ClickFastForward()
    {
        DialogControl.Instance.FastForward();
    }

    public static void ShowFastForward(bool value)
    {
        btn_FastForward.gameObject.SetActive(value);
    }

    #endregion

    private static void Clear()
    {
        foreach (Transform t in DialogArea.transform)
        {
            // Destroy takes effect at the end of the frame, so the loop still visits every child.
            Object.Destroy(t.gameObject);
        }
        offset = 0;
    }
}

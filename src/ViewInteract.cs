/*
 * A static interaction screen for one girl and her story. Open runs Init once, selects the given
 * id and refreshes the lock state of the twelve head icons that Init cloned. SelectPlot is the
 * hub: it stores curSelectID, tells GirlManage the current girl, rebuilds the picture and its five
 * touch areas, fills the name, completion, stamina, exp and intimacy fields, and hides the dialog
 * and CG. A touch that GirlManage allows plays a sound, shows a dialog line and adds exp. It also
 * sets isExpChanged, so the next selection sends a save. Girl lookups use id − 1, while story
 * lookups use id.
 */
using DG.Tweening;
using UnityEngine;

public class ViewInteract
{
    static bool isInit = false;
    static GameObject Panel;
    static Transform HeadGrid;
    static GameObject selectBG;
    static UISprite Fade;
    static Transform Des;

    static UILabel GirlName, StoryCompletion;
    static UISprite Intimacy;
    static UIProgressBar ExpProgress;
    static UIButton Btn_Secret;
    static UIButton DialogArea;
    /// <summary>
    /// Stays 0 until the first SelectPlot. The click handlers subtract 1 from it to get the girl
    /// index.
    /// </summary>
    static byte curSelectID = 0;

    static GameObject heart;

    static UIProgressBar PhyProgress;
    static UIButton Btn_Add;
    static GameObject hourGlass;

    static bool isExpChanged;

    public ViewInteract()
    {

    }

    public static void Open(byte id)
    {
        Init();
        Panel.SetActive(true);
        SelectPlot(id);
        GridUpdate();
    }

    static void Init()
    {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("InteractPanel").gameObject;
        HeadGrid = Panel.transform.Find("HeadView/HeadGrid");
        Fade = Panel.transform.Find("Fade").GetComponent<UISprite>();
        Des = Panel.transform.Find("Des");

        Transform GirlInfo = Panel.transform.Find("GirlInfo");
        GirlName = GirlInfo.Find("Name").GetComponent<UILabel>();
        StoryCompletion = GirlInfo.Find("PlotProgress/Value").GetComponent<UILabel>();
        Intimacy = GirlInfo.Find("Intimacy").GetComponent<UISprite>();
        ExpProgress = GirlInfo.Find("ExpProgress").GetComponent<UIProgressBar>();
        PhyProgress = GirlInfo.Find("PhyProgress").GetComponent<UIProgressBar>();
        DialogArea = Panel.transform.Find("DialogArea").GetComponent<UIButton>();
        EventDelegate.Set(DialogArea.onClick, CloseDialog);

        UIButton SecretArea = GirlInfo.Find("Btn_SecretPhoto").GetComponent<UIButton>();
        EventDelegate.Set(SecretArea.onClick, ClickPicture);

        Btn_Secret = GirlInfo.Find("Btn_Secret").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Secret.onClick, ClickSecret);

        UIButton btn_back = Panel.transform.Find("Btn_Back").GetComponent<UIButton>();
        EventDelegate.Set(btn_back.onClick, BackHome);

        hourGlass = PhyProgress.transform.Find("HourGlass").gameObject;
        // Spins the hourglass forever, a full 360° every two seconds. FastBeyond360 makes it turn
        // the whole way instead of treating 360° as no change. Its visibility is set separately
        // from girl.IsRecover.
        hourGlass.transform.DORotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).SetLoops(-1);

        Btn_Add = PhyProgress.transform.Find("Btn_Add").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Add.onClick, ClickAddPhy);



        heart = Panel.transform.Find("Heart").gameObject;

        GridInit();
    }

    static void GridInit()
    {
        // Clones the template twelve times as Item_1 to Item_12 with sprites head_1 to head_12.
        // These names are what ClickItem's Substring(5), GridUpdate and SelectPlot rely on. Each
        // clone is activated after it is added.
        GameObject SourceItem = Panel.transform.Find("HeadView/SourceItem").gameObject;
        for (int i = 1; i < 13; i++)
        {
            GameObject item = NGUITools.AddChild(HeadGrid.gameObject, SourceItem);
            item.SetActive(true);
            item.name = "Item_" + i;
            item.transform.Find("Icon").GetComponent<UISprite>().spriteName = "head_" + i;

            UIButton btn = item.GetComponent<UIButton>();
            EventDelegate.Set(btn.onClick, ClickItem);
        }
        selectBG = Panel.transform.Find("HeadView/selectBG").gameObject;
    }

    static void GridUpdate()
    {
        for (int i = 1; i < 13; i++)
        {
            Transform item = HeadGrid.Find("Item_" + i);
            Story story = PlotManage.GetStory(i);
            // Shows either Icon or Lock for each head, chosen by the story's isPass flag.
            item.Find("Icon").gameObject.SetActive(story.isPass);
            item.Find("Lock").gameObject.SetActive(!story.isPass);
        }
    }

    static void ClickItem()
    {
        // Reads N from "Item_N" the same way as the home grid. Locked heads only show a message. A
        // passed head is reselected even if it is already current, which rebuilds the picture.
        byte id = byte.Parse(UIButton.current.name.Substring(5));
        Story story = PlotManage.GetStory(id);
        if (!story.isPass)
        {
            ViewMsg.SimpleOpen("过关后解锁");
        }
        else
        {
            SelectPlot(id);
        }
    }

    public static void ShowPicture(byte id)
    {
        // Removes the previous picture before adding the new one. Destroy takes effect at the end
        // of the frame, so for that frame both objects exist.
        if (Des.Find("Picture"))
        {
            GameObject.Destroy(Des.Find("Picture").gameObject);
        }
        GameObject source = ResManage.Instance.GetPicture(id);
        Transform picture = NGUITools.AddChild(Des.gameObject, source).transform;
        picture.name = "Picture";
        // The picture prefab must have children touch_1 to touch_5. All of them go to
        // ClickTouchGirl, which reads the digit after "touch_".
        for (int i = 0; i < 5; i++)
        {
            UIButton touchArea = picture.Find("touch_" + (i + 1)).GetComponent<UIButton>();
            EventDelegate.Set(touchArea.onClick, ClickTouchGirl);
        }
    }

    static void SelectPlot(byte id)
    {
        curSelectID = id;
        GirlManage.Instance.SetCurGirl(id);
        ShowPicture(id);
        Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
        DOTween.To(() => Fade.color, x => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1).Restart();
        // Girls are indexed from 0 and story ids from 1, so id 3 uses girl 2.
        Girl girl = GirlManage.Instance.GetGirl(id - 1);

        Story story = PlotManage.GetStory(id);
        GirlName.text = story.nickName;
        StoryCompletion.text = story.complete + "%";

        // UpdatePhyProgress only applies when girl.modelId equals curSelectID, so curSelectID must
        // already be set above.
        UpdatePhyProgress(girl);
        UpdateExpProgress(girl.intimacy);
        UpdateIntimacyLevel(girl.intimacyLevel);

        Btn_Secret.transform.Find("Constellation").GetComponent<UISprite>().spriteName = "Constellation_" + id;
        selectBG.transform.DOMove(HeadGrid.Find("Item_" + id).position, 0.15f).Restart();

        Btn_Secret.transform.Find("Text").gameObject.SetActive(true);
        Btn_Secret.transform.Find("Label").gameObject.SetActive(false);

        DialogArea.gameObject.SetActive(false);

        hourGlass.SetActive(girl.IsRecover);

        Des.Find("CG").gameObject.SetActive(false);

        // Sends at most one save for the exp gained from touches since the last selection, then
        // clears the flag.
        if (isExpChanged)
        {
            isExpChanged = false;
            HTTPSend.DataSave();
        }
    }

    static void ClickTouchGirl()
    {
        // "touch_N" becomes "N". GirlManage returns the string "true" when the touch is allowed.
        // Any other string is shown as a floating tip at the touched area.
        string index = UIButton.current.name.Substring(6);
        string tip = GirlManage.Instance.CheckCanTouch(curSelectID - 1, int.Parse(index));
        if (tip.Equals("true"))
        {
            // The integer Range(0, 3) gives 0 to 2, so a name looks like "sound_2_1".
            int rand = UnityEngine.Random.Range(0, 3);
            string soundName = "sound_"+index+"_"+rand;
            SoundManage.GirlSoundPlay(soundName);

            DialogArea.gameObject.SetActive(true);
            UISprite Item = DialogArea.transform.Find("Item").GetComponent<UISprite>();
            // Places the speech bubble at the "Point" child of the touched area's parent, then
            // fades it in from transparent over one second.
            Transform point = UIButton.current.transform.parent.Find("Point");
            Item.transform.position = point.position;
            Item.color = new Color(1, 1, 1, 0);
            DOTween.To(() => Item.color, x => Item.color = x, Color.white, 1).Restart();
            UILabel Label = DialogArea.transform.Find("Item/Label").GetComponent<UILabel>();
            // The key is built by joining three decimal strings: 100 + id, the touch index and a
            // random 0 or 1. For id 3, touch 2 and random 1 this gives "103" + "2" + "1" = 10321.
            int textIndex = int.Parse((100 + curSelectID) + index + UnityEngine.Random.Range(0, 2));
            string str = GirlManage.Instance.GetDialog(textIndex);
            Label.text = str;
            Label.GetComponent<TypewriterEffect>().ResetToBeginning(str);

            GirlManage.Instance.AddExp(curSelectID-1);
            isExpChanged = true;
        }
        else
        {
            ViewMsg.ShowTip(UIButton.current.transform.position, tip);
        }
    }

    /// <summary>
    /// The heart appears at UIButton.current, so this only places it correctly while a button click
    /// is being handled. The clone rises 50 units over 0.5 s, fades out over one second, and is
    /// then destroyed by DelHeart.
    /// </summary>
    public static void PopHeart(int value)
    {
        Vector3 pos = UIButton.current.transform.position;
        GameObject item = NGUITools.AddChild(Panel, heart);
        item.SetActive(true);
        item.transform.position = pos;
        item.transform.Find("Value").GetComponent<UILabel>().text = "+" + value;
        UISprite sprite = item.GetComponent<UISprite>();
        DOTween.Sequence().Append(item.transform.DOLocalMoveY(50, 0.5f).SetRelative()).Append(DOTween.To(() => sprite.color, x => sprite.color = x, new Color(1, 1, 1, 0), 1)).OnComplete(() => DelHeart(item));
    }

    static void DelHeart(GameObject item)
    {
        GameObject.Destroy(item);
    }

    static void ClickSecret()
    {
        Girl girl = GirlManage.Instance.GetGirl(curSelectID - 1);
        // At intimacy level 2 or above, the secret line with key 100 + id (for example 103)
        // replaces the button's Text child.
        if (girl.intimacyLevel >= 2)
        {
            Btn_Secret.transform.Find("Text").gameObject.SetActive(false);
            UILabel Label = Btn_Secret.transform.Find("Label").GetComponent<UILabel>();
            Label.text = GirlManage.Instance.GetDialog(100 + curSelectID);
            Label.gameObject.SetActive(true);
        }
        else
        {
            ViewMsg.SimpleOpen("需要：亲密度达到【亲密】");
        }
    }

    static void ClickPicture()
    {
        Story story = PlotManage.GetStory(curSelectID);
        // The CG is only shown once the story's completion reaches 100. Showing it also hides any
        // open dialog bubble.
        if (story.complete >= 100)
        {
            Des.Find("CG").GetComponent<UITexture>().mainTexture = ResManage.Instance.GetCG(curSelectID);
            Des.Find("CG").gameObject.SetActive(true);
            DialogArea.gameObject.SetActive(false);
        }
        else
        {
            ViewMsg.SimpleOpen("需要：剧情完成100%");
        }
    }

    public static void UpdateExpProgress(int value)
    {
        // Maps exp from 0–100 onto the bar's 0–1 range, so 45 becomes 0.45.
        ExpProgress.value = value / 100f;
    }

    public static void UpdateHourGlass(Girl girl)
    {
        // Updates from girls other than the selected one are ignored.
        if (girl.modelId == curSelectID)
        {
            hourGlass.SetActive(girl.IsRecover);
        }
    }

    public static void UpdatePhyProgress(Girl girl)
    {
        if (girl.modelId == curSelectID)
        {
            PhyProgress.value = girl.power / 100f;
        }
    }

    public static void UpdateIntimacyLevel(int level)
    {
        Intimacy.spriteName = "icon_lev_" + level;
    }

    /// <summary>
    /// Saves every time, whether or not isExpChanged is set.
    /// </summary>
    static void BackHome()
    {
        Panel.SetActive(false);
        ViewNav.SimpleOpen();
        //上报服务器
        HTTPSend.DataSave();
    }

    static void CloseDialog()
    {
        DialogArea.gameObject.SetActive(false);
    }

    static void ClickAddPhy()
    {
        // Shows a cost of 5. GirlFullPhy runs after the box closes, and only if the cast-confirm
        // button is pressed.
        ViewMsg.CastGoldOpen("女友体力恢复中...", 5, GirlManage.Instance.GirlFullPhy);
    }
}

/*
 * A static home screen that shows twelve story items and details for the selected one. Open finds
 * the NavPanel/Home widgets once, plays a staggered scale-in of the grid, and shows the story in
 * curSelectID. Each selection fills the info area from PlotManage.GetStory and slides a highlight
 * onto the item. The Enter and Favorite buttons hand off to PlotManage and ViewInteract. PlotTimer
 * runs a coroutine that counts down one story's countDown and shows it on that item's Time label.
 * It uses Grid, so Open must run first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ViewHome
{
    static bool isInit;

    static GameObject Panel;
    static Transform Info;
    static Transform HomePanel;


    static UISprite Fade, Des1, Head;
    static UIButton Btn_Enter;
    static UILabel Progress, Des, Constellation;

    static GameObject Lock;

    static Transform Grid;
    static GameObject selectBG;

    public ViewHome()
    {

    }

    /// <summary>
    /// Starts at 1 to match the first item name, Item_1, and keeps its value between opens, so
    /// reopening shows the last selection.
    /// </summary>
    static byte curSelectID = 1;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        PlotSync();
        SelectPlot(curSelectID);
    }

    static void Init()
    {
        if (isInit)
            return;
        isInit = true;

        HomePanel = ViewGlobal.UIRoot.transform.Find("NavPanel");
        Panel = ViewGlobal.UIRoot.transform.Find("NavPanel/Home").gameObject;
        Info = Panel.transform.Find("Des/Info");
        Fade = Panel.transform.Find("Des/Fade").GetComponent<UISprite>();
        Head = Info.Find("Head").GetComponent<UISprite>();
        Progress = Info.Find("Progress/Value").GetComponent<UILabel>();
        Constellation = Info.Find("Constellation").GetComponent<UILabel>();
        Des = Info.Find("Des/Value").GetComponent<UILabel>();
        Lock = Info.Find("Btn_Favorite/Lock").gameObject;

        Btn_Enter = Info.Find("Btn_Enter").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Enter.onClick, EnterGame);

        UIButton Btn_Fav = Info.Find("Btn_Favorite").GetComponent<UIButton>();
        EventDelegate.Set(Btn_Fav.onClick, ClickPicture);

        GridInit();
    }

    static void GridInit()
    {
        Grid = Panel.transform.Find("Grid");
        // Runs for i = 1 to 12, matching the items named Item_1 to Item_12.
        for (int i = 1; i < 13; i++)
        {
            Transform item = Grid.Find("Item_" + i);
            UIButton btn = item.GetComponent<UIButton>();
            EventDelegate.Set(btn.onClick, ClickItem);
        }
        selectBG = Grid.Find("selectBG").gameObject;
    }

    static void ClickItem()
    {
        // Button names look like "Item_N", and Substring(5) drops the "Item_" prefix, so "Item_12"
        // gives 12. Any other name pattern makes byte.Parse throw.
        byte id = byte.Parse(UIButton.current.name.Substring(5));
        // Clicking the item that is already selected does nothing, so the fade and the typewriter
        // do not restart.
        if (curSelectID != id)
        {
            curSelectID = id;
            SelectPlot(curSelectID);
        }
    }

    static void PlotSync()
    {
        for (int i = 1; i < 13; i++)
        {
            Transform item = Grid.Find("Item_" + i);
            // From() makes each item grow from zero to its current scale. Items 1 to 6 wait
            // (2i−1)×0.05 s, so 0.05 s to 0.55 s. Items 7 to 12 wait (i%7×2+2)×0.05 s: item 7
            // gives 0 → 0.1 s and item 12 gives 5 → 0.6 s. The two rows therefore alternate steps.
            if (i <= 6)
                item.DOScale(Vector3.zero, 0.4f).SetDelay((i * 2 - 1) * 0.05f).From();
            else
                item.DOScale(Vector3.zero, 0.4f).SetDelay((i % 7 * 2 + 2) * 0.05f).From();
        }
    }

    static void SelectPlot(byte id)
    {
        // Fade is snapped to opaque and then tweened to transparent over one second, keeping its
        // RGB, so each selection fades the new content in.
        Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
        DOTween.To(() => Fade.color, x => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1).Restart();

        // The head sprite is named by the id alone, for example "3". MakePixelPerfect resizes it
        // to that sprite's size.
        Head.spriteName = id.ToString();
        Head.MakePixelPerfect();

        Story story = PlotManage.GetStory(id);
        Progress.text = story.complete + "%";
        Des.text = story.tip;
        // Restarts the typewriter reveal with the new tip text.
        Des.GetComponent<TypewriterEffect>().ResetToBeginning(Des.text);
        Constellation.text = story.name;
        Lock.SetActive(!story.isPass);
        // Only one of Play and Charm is shown. Play appears when Charm >= charmLimit. Otherwise
        // the label shows the requirement as "current/limit", for example 40/60.
        Btn_Enter.transform.Find("Play").gameObject.SetActive(PlayerInfo.Charm >= story.charmLimit);
        Btn_Enter.transform.Find("Charm").gameObject.SetActive(PlayerInfo.Charm < story.charmLimit);
        Btn_Enter.transform.Find("Charm/Value").GetComponent<UILabel>().text = PlayerInfo.Charm + "/" + story.charmLimit;

        selectBG.transform.DOMove(Grid.Find("Item_" + id).position, 0.15f).Restart();
    }

    static void EnterGame()
    {
        PlotManage.Instance.ClickEnterStory(curSelectID);
    }

    /// <summary>
    /// The id is not used; this hides the lock on whichever story the info area shows now.
    /// </summary>
    public static void UnlockPic(int id)
    {
        Lock.SetActive(false);
    }

    static void ClickPicture()
    {
        Story story = PlotManage.GetStory(curSelectID);
        // A passed story opens the interaction screen for the current selection and hides the
        // whole NavPanel. Otherwise only a message box appears.
        if (story.isPass)
        {
            ViewInteract.Open(curSelectID);
            HomePanel.gameObject.SetActive(false);
        }
        else
        {
            ViewMsg.SimpleOpen("过关后解锁");
        }
    }

    public static void PlotTimer(Story story)
    {
        CoroutineRunner.StartCoroutineRunner(PlotTimerCount(story));
    }

    /// <summary>
    /// Decrements story.countDown on the Story object passed in, so the caller's object sees the
    /// count go down.
    /// </summary>
    static IEnumerator PlotTimerCount(Story story)
    {
        UILabel timeLabel = Grid.Find("Item_" + story.id + "/Time").GetComponent<UILabel>();
        timeLabel.gameObject.SetActive(true);
        float curTime = 0;
        while (story.countDown > 0)
        {
            curTime += Time.deltaTime;
            // curTime adds up frame time and is reset to zero once it passes one second, so the
            // overshoot is dropped. For 125 seconds left, minutes = 125/60%60 = 2 and seconds = 5,
            // shown as "02:05". Hours are not shown. The label keeps its earlier text until the
            // first tick.
            if (curTime > 1)
            {
                curTime = 0;
                story.countDown--;
                int m = story.countDown / 60 % 60;
                int s = story.countDown % 60;
                timeLabel.text = string.Format("{0:00}:{1:00}", m, s);
            }
            // Yields once per frame.
            yield return 1;
        }
        // The label is hidden once countDown reaches zero. If it starts at zero or below, the
        // label is shown and hidden in the same frame.
        timeLabel.gameObject.SetActive(false);
    }
}

/*
 * Drives the bottom-navigation screen under the UI root's NavPanel as a static hub whose
 * references are found once. Open builds them through Init, shows the panel, starts the main music
 * and lands on the home tab. The tab handlers then swap tabs by hiding whatever curPanel holds,
 * opening the target and recording it in curPanel. InfoUpdate refreshes the top bar's Phy, Charm
 * and Gold readouts from PlayerInfo, and other views call it after values change.
 */
using UnityEngine;
using DG.Tweening;

public class ViewNav  {

    private static bool isInit = false;
    private static GameObject Panel;
    private static GameObject Home;
    private static GameObject Store;
    private static GameObject FAQPanel;
    private static GameObject AchvPanel;
    /// <summary>
    /// Tab currently shown; null until the first Open, which is why Open checks it before hiding.
    /// </summary>
    private static GameObject curPanel;
    private static UILabel phyLabel;
    private static UILabel charmLabel;
    private static UILabel goldLabel;
    private static GameObject timeObj;
	
   
	public static void Open() {
        Init();
        Panel.SetActive(true);
        SoundManage.PlayBGM("sound_main");
        if (curPanel != null)
            curPanel.SetActive(false);
        ViewHome.Open();
        curPanel = Home;
        InfoUpdate();
    }

    /// <summary>
    /// Reshows the panel without Init or a tab switch, so it expects Open to have run at least
    /// once; the fields are null before that.
    /// </summary>
    public static void SimpleOpen() {

        Panel.SetActive(true);
        SoundManage.PlayBGM("sound_main");
        InfoUpdate();
    }
    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        // Each Find assumes the path exists in the scene; a missing child makes the .gameObject or
        // GetComponent access throw here.
        Panel = ViewGlobal.UIRoot.transform.Find("NavPanel").gameObject;
        Home = Panel.transform.Find("Home").gameObject;
        Store = Panel.transform.Find("Store").gameObject;
        FAQPanel = Panel.transform.Find("FAQPanel").gameObject;
        AchvPanel = Panel.transform.Find("AchvPanel").gameObject;

        UIButton btn_Home = Panel.transform.Find("BottomNav/Btn_Home").GetComponent<UIButton>();
        UIButton btn_Store = Panel.transform.Find("BottomNav/Btn_Store").GetComponent<UIButton>();
        UIButton btn_FAQ = Panel.transform.Find("BottomNav/Btn_FAQ").GetComponent<UIButton>();
        UIButton btn_Achv = Panel.transform.Find("BottomNav/Btn_Achv").GetComponent<UIButton>();
        UIButton btn_Play = Panel.transform.Find("BottomNav/Btn_Play").GetComponent<UIButton>();
        EventDelegate.Set(btn_Home.onClick, OpenHome);
        EventDelegate.Set(btn_Store.onClick, OpenStore);
        EventDelegate.Set(btn_FAQ.onClick, OpenFAQ);
        EventDelegate.Set(btn_Achv.onClick, OpenAchv);
        EventDelegate.Set(btn_Play.onClick, OpenPlay);

        charmLabel = Panel.transform.Find("Top/Charm/Value").GetComponent<UILabel>();
        goldLabel = Panel.transform.Find("Top/Gold/Value").GetComponent<UILabel>();
        phyLabel = Panel.transform.Find("Top/Phy/Value").GetComponent<UILabel>();
        timeObj = Panel.transform.Find("Top/Phy/Time").gameObject;

        UIButton btn_AddPhy = Panel.transform.Find("Top/Phy/Btn_Add").GetComponent<UIButton>();
        UIButton btn_AddCharm = Panel.transform.Find("Top/Charm/Btn_Add").GetComponent<UIButton>();
        UIButton btn_AddGold = Panel.transform.Find("Top/Gold/Btn_Add").GetComponent<UIButton>();

        // All three add buttons share one handler, which leads to the store tab.
        EventDelegate.Set(btn_AddPhy.onClick, ClickAdd);
        EventDelegate.Set(btn_AddCharm.onClick, ClickAdd);
        EventDelegate.Set(btn_AddGold.onClick, ClickAdd);

    }








    /// <summary>
    /// Phy is shown against a fixed cap of 10, and the timer is visible only below it: Chicken 7
    /// shows "7/10" with the timer on, and Chicken 10 shows "10/10" with it hidden.
    /// </summary>
    public static void InfoUpdate() {

        timeObj.SetActive(PlayerInfo.Chicken < 10);
        phyLabel.text = PlayerInfo.Chicken + "/" + 10;
        charmLabel.text = PlayerInfo.Charm.ToString();
        goldLabel.text = PlayerInfo.Gold.ToString();
    }


    private static void ClickAdd() {


        OpenStore();


    }



    /// <summary>
    /// Each tab handler returns early when its tab is already current, so repeated clicks do not
    /// reopen the view; Home is activated directly rather than through ViewHome.Open.
    /// </summary>
    private static void OpenHome() {

        if (curPanel == Home)
            return;
        curPanel.SetActive(false);
        Home.SetActive(true);
        curPanel = Home;
    }

    public static void OpenStore() {
        if (curPanel == Store)
            return;
        curPanel.SetActive(false);
        ViewStore.Open();
        curPanel = Store;
        

        
    }


   


    private static void OpenFAQ() {
        if (curPanel == FAQPanel)
            return;
        curPanel.SetActive(false);
        ViewFAQ.Open();
        curPanel = FAQPanel;
    }



    private static void OpenAchv() {
        if (curPanel == AchvPanel)
            return;
        curPanel.SetActive(false);
        ViewAchv.Open();
        curPanel = AchvPanel;
    }


    /// <summary>
    /// Opens the ball view without touching curPanel, so the nav tab state stays as it was.
    /// </summary>
    private static void OpenPlay() {

        ViewBall.Open();

    }


	/// <summary>
	/// Hides only the NavPanel; curPanel keeps its value, so the next Open hides that tab before
	/// returning to home.
	/// </summary>
	public static void Close() {

        Panel.SetActive(false);
	}
}

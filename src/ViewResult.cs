/*
 * Shows the end-of-game result overlay inside GamePanel with the charm and gold just earned.
 * ShowFail and ShowSuccess differ only in which banner is active and which sound plays; both hide
 * the dialog menu and fill the reward labels. The two menu buttons either restart through
 * PlotManage or leave the game and return to the navigation screen.
 */
using UnityEngine;

public class ViewResult  {


    private static bool isInit = false;
    private static GameObject Panel;
    private static GameObject Success;
    private static GameObject Fail;
    private static GameObject Charm;
    private static GameObject Gold;

    
	
	public static void ShowFail(int charm,int gold) {


        Init();
        Panel.SetActive(true);
        Success.SetActive(false);
        Fail.SetActive(true);
        ViewDialog.HideMenu();
        SoundManage.SoundPlay("sound_faild");
        // Rewards get a "+" prefix, and the gold row shows only when gold is above 0: charm 5 with
        // gold 0 gives "+5" and hides the gold row.
        Charm.transform.Find("Value").GetComponent<UILabel>().text = "+" + charm;
        Gold.transform.Find("Value").GetComponent<UILabel>().text = "+" + gold;
        Gold.SetActive(gold > 0);
     }
	
	
	public static void ShowSuccess(int charm,int gold){

        Init();
        Panel.SetActive(true);
        Success.SetActive(true);
        Fail.SetActive(false);
        ViewDialog.HideMenu();
        SoundManage.SoundPlay("sound_win");
        Charm.transform.Find("Value").GetComponent<UILabel>().text = "+" + charm;
        Gold.transform.Find("Value").GetComponent<UILabel>().text = "+" + gold;
        Gold.SetActive(gold > 0);

    }

    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/GameResultPanel").gameObject;
        Success = Panel.transform.Find("Success").gameObject;
        Fail = Panel.transform.Find("Fail").gameObject;
       
        Charm = Panel.transform.Find("Reward/Charm").gameObject;
        Gold = Panel.transform.Find("Reward/Gold").gameObject;

        UIButton btn_Restart = Panel.transform.Find("Menu/btn_ReStart").GetComponent<UIButton>();
        UIButton btn_QuitGame = Panel.transform.Find("Menu/btn_Quit").GetComponent<UIButton>();
        EventDelegate.Set(btn_Restart.onClick, ClickReStart);
        EventDelegate.Set(btn_QuitGame.onClick, ClickQuitGame);

    }

    private static void ClickReStart() {

        PlotManage.Instance.Restart();


    }

    /// <summary>
    /// Guarded by isInit because Panel stays null until the first Show call runs Init.
    /// </summary>
    public static void Close() {

        if (isInit)
            Panel.SetActive(false);
    }

    /// <summary>
    /// The result panel and the dialog close and the game quits before ViewNav.Open brings back the
    /// home tab; the ad request with "1" runs last.
    /// </summary>
    private static void ClickQuitGame() {

        Panel.SetActive(false);
        ViewDialog.Close();
        DialogControl.Instance.QuitGame();
        ViewNav.Open();
        //在此处显示广告
        AndroidLogic.Instance.ShowAD("1");

    }








}

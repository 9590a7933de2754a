/*
 * Runs a spin-the-dial sign-in panel. The first click on btn_Sign sends a sign request, and its
 * reply updates PlayerInfo and spins the dial to the slot the server picked. When the spin ends,
 * the button comes back relabelled, and the next click closes the panel and refreshes the nav top
 * bar.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ViewSign  {


    private static bool isInit = false;
    private static GameObject Panel;
    private static UIButton  btn_Sign;
    private static Transform DialObj;
    private static Transform Dial;
    /// <summary>
    /// Final dial angle for each slot id, in 45-degree steps; Rotate indexes it with the server's
    /// propID, so that id must be 0 to 7.
    /// </summary>
    private static int[] angle = new int[] { 360, 315, 270, 225, 180, 135, 90, 45 };
    private static int[] proba = new int[] { 5, 5, 5, 5, 30, 50 };
    private static bool isClicked = false;
	
	public static void Open() {

        Init();
        Panel.SetActive(true);
        btn_Sign.gameObject.SetActive(true);
        // Starts the dial at a random multiple of 45 degrees (0 to 315), then the From tweens grow
        // the dial and, half a second later, the button from zero scale.
        Dial.rotation = Quaternion.Euler(new Vector3(0, 0, 45 * UnityEngine.Random.Range(0, 8)));
        DialObj.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBounce).From();
        btn_Sign.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBounce).SetDelay(0.5f).From();
    }
    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("SignPanel").gameObject;
        DialObj = Panel.transform.Find("Dial");
        Dial = Panel.transform.Find("Dial/Dial");
        btn_Sign = Panel.transform.Find("btn_Sign").GetComponent<UIButton>();
        EventDelegate.Set(btn_Sign.onClick, ClickAction);
    }

    private static void ClickAction() {
        if (!isClicked)
            HTTPSend.Sign(SignResult);
        else {
            Panel.SetActive(false);
            ViewNav.InfoUpdate();
        }

    }


    private static void Rotate(int id) {

        // Turns to the slot's negative angle plus 6 or 7 extra full turns over 6 seconds: for id 2
        // and 6 turns, the target is -270 - 2160 = -2430 degrees. FastBeyond360 keeps the full
        // turns instead of taking the shortest path.
        Dial.DOLocalRotate(new Vector3(0, 0, -angle[id] - 360 * Random.Range(6, 8)), 6, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).OnComplete(ShowConfirm);
    }





    private static void SignResult(Hashtable table) {
        // Disables and shrinks the button while the dial spins, so no second request goes out
        // before ShowConfirm re-enables it.
        btn_Sign.isEnabled = false;
        btn_Sign.transform.DOScale(Vector3.zero, 0.5f);
        int charm = int.Parse(table["charm"].ToString());
        int gold = int.Parse(table["gold"].ToString());
        int phy = int.Parse(table["phyAdd"].ToString());
        int propID = int.Parse(table["propID"].ToString());
        PlayerInfo.SetCharm(charm);
        PlayerInfo.SetGold(gold);
        PlayerInfo.ChickenAdd(phy);
        Rotate(propID);
    }

    private static void ShowConfirm() {
        isClicked = true;
         
        btn_Sign.isEnabled = true;
        btn_Sign.transform.DOScale(Vector3.one, 0.3f);
        btn_Sign.transform.Find("Label").GetComponent<UILabel>().text = "领取";


    }






}

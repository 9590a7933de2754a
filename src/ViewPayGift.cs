/*
 * Shows one of two purchase offers on the shared PayGiftPanel. Each Open call shows its offer only
 * when the matching bought flag is 0 and a random roll passes, running Init on the first show so
 * that one offer is visible and the other hidden. Buy buttons hand the purchase to AndroidLogic,
 * and both close buttons just hide the panel.
 */
using UnityEngine;
using DG.Tweening;

public class ViewPayGift  {


    private static bool isInit = false;
    private static GameObject Panel;
    private static GameObject GiftGold;
    private static GameObject GiftPhy;
    


    public static void OpenGiftGold() {
        // Random.Range(0, 10) returns 0 to 9, so 0, 1 and 2 pass: a 3 in 10 chance per call.
        if (PlayerInfo.IsBuyGoldGift == 0 && Random.Range(0, 10) <= 2) {
            Init();
            Panel.SetActive(true);
            GiftGold.SetActive(true);
            GiftPhy.SetActive(false);
        }
    }

    public static void OpenGiftPhy() {
        if (PlayerInfo.IsBuyPhyGift == 0 && Random.Range(0, 10) <= 2) {
            Init();
            Panel.SetActive(true);
            GiftPhy.SetActive(true);
            GiftGold.SetActive(false);
        }
    }
    /// <summary>
    /// Called only from the two Open methods, so the panel is looked up only once an offer passes
    /// its roll.
    /// </summary>
    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("PayGiftPanel").gameObject;
        GiftGold = Panel.transform.Find("Gift_Gold").gameObject;
        GiftPhy = Panel.transform.Find("Gift_Phy").gameObject;





        UIButton btn_BuyGiftGold = GiftGold.transform.Find("btn_Buy").GetComponent<UIButton>();
        UIButton btn_BuyGiftPhy = GiftPhy.transform.Find("btn_Buy").GetComponent<UIButton>();
        UIButton btn_CloseGiftGold = GiftGold.transform.Find("btn_Close").GetComponent<UIButton>();
        UIButton btn_CloseGiftPhy = GiftPhy.transform.Find("btn_Close").GetComponent<UIButton>();

        EventDelegate.Set(btn_BuyGiftGold.onClick, ClickBuyGiftGold);
        EventDelegate.Set(btn_BuyGiftPhy.onClick, ClickBuyGiftPhy);
        EventDelegate.Set(btn_CloseGiftGold.onClick, Close);
        EventDelegate.Set(btn_CloseGiftPhy.onClick, Close);
    }

    private static void ClickBuyGiftGold() {

        AndroidLogic.Instance.BuyGoldGift();

    }

    private static void ClickBuyGiftPhy() {

        AndroidLogic.Instance.BuyPhyGift();

    }




    private static void Close() {

        Panel.SetActive(false);


    }






}

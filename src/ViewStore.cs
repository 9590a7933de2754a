/*
 * Runs the store tab under NavPanel/Store. Init wires six prop items, three gold packs and two
 * gift items once. Open shows the tab and calls InfoSync, which reflects owned props and bought
 * gifts from PlayerInfo. Prop purchases spend gold through an HTTP request whose reply sets the
 * player's values, while gold packs and gifts go through AndroidLogic.
 */
using UnityEngine;
using System.Collections;

public class ViewStore  {


    private static bool isInit = false;
    private static GameObject Panel;
    
	
	public static void Open() {

        Init();
        Panel.SetActive(true);

        InfoSync();
    }
    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("NavPanel/Store").gameObject;

        for (int i = 0; i < 6; i++) {
                
            UIButton propItem = Panel.transform.Find("PropGrid/Item_" + i).GetComponent<UIButton>();
            EventDelegate.Set(propItem.onClick, ClickProp);
                
        }

        for (int i = 0; i < 3; i++) {
            UIButton goldItem = Panel.transform.Find("GoldGrid/Item_" + i).GetComponent<UIButton>();
            EventDelegate.Set(goldItem.onClick, ClickGold);
        }

        // Item_3 and Item_4 sit in GoldGrid with the gold packs but get their own gift handlers,
        // which is why the loop above stops at 3.
        UIButton btn_GoldGift = Panel.transform.Find("GoldGrid/Item_3").GetComponent<UIButton>();
        UIButton btn_PhyGift = Panel.transform.Find("GoldGrid/Item_4").GetComponent<UIButton>();

        EventDelegate.Set(btn_GoldGift.onClick, ClickBuyGiftGold);
        EventDelegate.Set(btn_PhyGift.onClick, ClickBuyGiftPhy);

    }

    public static void InfoSync() {
        //已购买则不再可购买
        Panel.transform.Find("PropGrid/Item_1/Buy").gameObject.SetActive(PlayerInfo.MaxChicken);
        Panel.transform.Find("PropGrid/Item_2/Buy").gameObject.SetActive(PlayerInfo.PlotCool);
        Panel.transform.Find("PropGrid/Item_1").GetComponent<UIButton>().isEnabled = !PlayerInfo.MaxChicken;
        Panel.transform.Find("PropGrid/Item_2").GetComponent<UIButton>().isEnabled = !PlayerInfo.PlotCool;

        // Each gift shows its Hot badge until bought, then swaps it for the Buy marker; the button
        // stays enabled, and the click handler reports the earlier purchase instead.
        if (PlayerInfo.IsBuyGoldGift == 0) {
            Panel.transform.Find("GoldGrid/Item_3/Hot").gameObject.SetActive(true);
            Panel.transform.Find("GoldGrid/Item_3/Buy").gameObject.SetActive(false);
        } else {
            Panel.transform.Find("GoldGrid/Item_3/Hot").gameObject.SetActive(false);
            Panel.transform.Find("GoldGrid/Item_3/Buy").gameObject.SetActive(true);
        }

        if (PlayerInfo.IsBuyPhyGift == 0) {
            Panel.transform.Find("GoldGrid/Item_4/Hot").gameObject.SetActive(true);
            Panel.transform.Find("GoldGrid/Item_4/Buy").gameObject.SetActive(false);
        } else {
            Panel.transform.Find("GoldGrid/Item_4/Hot").gameObject.SetActive(false);
            Panel.transform.Find("GoldGrid/Item_4/Buy").gameObject.SetActive(true);
        }



    }

    private static void ClickProp() {
        // Button names follow Item_N, so Substring(5) drops the five-character "Item_" prefix and
        // Item_2 sends "2"; the price comes from the item's own label, whose text must be a plain
        // integer.
        string propID=UIButton.current.name.Substring(5);
        int price = int.Parse(UIButton.current.transform.Find("Price/Price").GetComponent<UILabel>().text);
        // The request is sent only when GoldEnough(price) is true; otherwise this handler does
        // nothing further.
        if (PlayerInfo.GoldEnough(price))
            HTTPSend.BuyProp(propID, BuyResult);
    }

    /// <summary>
    /// Every field is parsed before result is checked, so the reply must carry all of them even on
    /// failure; on success, charm and gold go to SetCharm and SetGold.
    /// </summary>
    private static void BuyResult(Hashtable table) {
        string result = table["result"].ToString();
        string propID = table["propID"].ToString();
        int charm = int.Parse(table["charm"].ToString());
        int gold = int.Parse(table["gold"].ToString());
        bool maxChicken = table["maxChicken"].ToString().Equals("1");
        bool plotCool = table["plotCool"].ToString().Equals("1");
        if (result.Equals("success")) {
            PlayerInfo.SetCharm(charm);
            PlayerInfo.SetGold(gold);
            PlayerInfo.SetMaxChicken(maxChicken);
            PlayerInfo.SetPlotCool(plotCool);
            // Prop "0" also adds 10 to Chicken, and a true plotCool cools down all plots; the nav
            // bar and this tab are then refreshed.
            if (propID.Equals("0"))
                PlayerInfo.ChickenAdd(10);
            if (plotCool)
                PlotManage.Instance.CoolDownAll();
            ViewNav.InfoUpdate();
            InfoSync();
        }  else {
            ViewMsg.SimpleOpen("购买异常:金砖不足");
        } 

    }

    private static void ClickGold() {
        
        // For gold items the name suffix is the item's index; Item_0..Item_2 therefore send 0,
        // 1 or 2.
        int index = int.Parse(UIButton.current.name.Substring(5));
        AndroidLogic.Instance.BuyGold(index);
    }

    /// <summary>
    /// When the flag is 1, shows a tip instead of calling AndroidLogic, so an owned gift is not
    /// bought twice from this button.
    /// </summary>
    private static void ClickBuyGiftGold() {
        if (PlayerInfo.IsBuyGoldGift == 1) {
            ViewMsg.ShowTip(Vector3.zero,"你已经购买此礼包");
            return;
        }
        AndroidLogic.Instance.BuyGoldGift();

    }

    private static void ClickBuyGiftPhy() {
        if (PlayerInfo.IsBuyPhyGift == 1) {
            ViewMsg.ShowTip(Vector3.zero,"你已经购买此礼包");
            return;
        }
        AndroidLogic.Instance.BuyPhyGift();
    }
}

/*
 * Static store of the player's account values: id, sign-in flag, charm, gold, chicken count, plot
 * and girl save strings and flags. InfoSync copies a server reply into these fields, then recounts
 * chickens from the time away. The id, the chicken count and gift purchases are also kept in
 * PlayerPrefs across sessions. The Enough methods check a balance and, when it falls short, open a
 * message with a gift-shop action; only ChickenEnough deducts its cost.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerInfo : MonoBehaviour
{
    private static string version = "1.5";
    private static string versionCode = "15";

    /// <summary>
    /// Reads Unity's device identifier on every access.
    /// </summary>
    public static string DeviceID { get { return SystemInfo.deviceUniqueIdentifier; } }
    public static string Version { get { return version; } }
    public static string VersionCode { get { return versionCode; } }

    private static string id;
    public static string ID { get { return id; } }

    private static bool isSign;
    public static bool IsSign { get { return isSign; } }

    private static int charm;
    public static int Charm { get { return charm; } }

    private static int gold;
    public static int Gold { get { return gold; } }

    private static int chicken;
    public static int Chicken { get { return chicken; } }

    private static bool maxChicken;
    public static bool MaxChicken { get { return maxChicken; } }

    private static bool plotCool;
    public static bool PlotCool { get { return plotCool; } }

    private static string plotStr;
    public static string PlotStr { get { return plotStr; } }

    private static string girlStr;
    public static string GirlStr { get { return girlStr; } }

    /// <summary>
    /// The getter reads PlayerPrefs on each access and returns 0 until BuyGift stores 1.
    /// </summary>
    private static int isBuyGoldGift;
    public static int IsBuyGoldGift { get { return PlayerPrefs.GetInt("IsBuyGoldGift", 0); } }

    private static int isBuyPhyGift;
    public static int IsBuyPhyGift { get { return PlayerPrefs.GetInt("IsBuyPhyGift", 0); } }

    /// <summary>
    /// 初始化ID
    /// </summary>
    public static void InitID()
    {
        id = PlayerPrefs.GetString("ID", "-1");
    }

    public static void SetID(string uid)
    {
        id = uid;
        PlayerPrefs.SetString("ID", id);
    }

    public static void BuyGift(int itemID)
    {
        // Only item ids 1100 and 1200 record a purchase; any other id is ignored.
        if (itemID == 1100)
        {
            PlayerPrefs.SetInt("IsBuyGoldGift", 1);
        }
        else if (itemID == 1200)
        {
            PlayerPrefs.SetInt("IsBuyPhyGift", 1);
        }
    }

    public static void SetCharm(int value)
    {
        charm = value;
    }

    public static void SetGold(int value)
    {
        gold = value;
    }

    public static void SetMaxChicken(bool value)
    {
        maxChicken = value;
    }

    public static void SetPlotCool(bool value)
    {
        plotCool = value;
    }

    /// <summary>
    /// 获取离开时间的总分钟数
    /// </summary>
    public static int GetLeaveTotalMinutes()
    {
        // If LeaveTime was never saved, a fixed default is parsed; DateTime.Parse throws on an
        // unreadable string, and the cast truncates, so 299.9 minutes gives 299.
        string txt = PlayerPrefs.GetString("LeaveTime", "2015-05-07");
        DateTime date = DateTime.Parse(txt);
        return (int)(DateTime.Now - date).TotalMinutes;
    }

    public static int GetLeaveTotalSeconds()
    {
        string txt = PlayerPrefs.GetString("LeaveTime", "2015-05-07");
        DateTime date = DateTime.Parse(txt);
        return (int)(DateTime.Now - date).TotalSeconds;
    }


    public static void InfoSync(Hashtable table)
    {
        // SetID also stores the id in PlayerPrefs.
        SetID(table["userID"].ToString());

        isSign = table["isSign"].ToString().Equals("1");
        maxChicken = table["maxChicken"].ToString().Equals("1");
        plotCool = table["plotCool"].ToString().Equals("1");
        plotStr = table["plotStr"].ToString();
        girlStr = table["girlStr"].ToString();
        charm = int.Parse(table["charm"].ToString());
        gold = int.Parse(table["gold"].ToString());

        // Runs last, so each sync also credits the chickens earned while away.
        ChickenCal();
    }

    /// <summary>
    /// 鸡腿计算
    /// </summary>
    private static void ChickenCal()
    {
        // One chicken for every five whole minutes away, added only below 10 and capped at 10; 4
        // chickens after 23 minutes gives 4 + 4 = 8, and a stored count of 10 or more is left
        // unchanged.
        int delta = GetLeaveTotalMinutes() / 5;
        // A player with no saved count starts with 10.
        chicken = PlayerPrefs.GetInt("Chicken", 10);
        if (chicken < 10)
        {
            chicken += delta;
            chicken = Mathf.Min(chicken, 10);
            PlayerPrefs.SetInt("Chicken", chicken);
        }
    }

    public static void ChickenAdd()
    {
        chicken++;
        PlayerPrefs.SetInt("Chicken", chicken);
        ViewNav.InfoUpdate();
    }

    public static bool ChickenEnough()
    {
        // A use costs 2 chickens, or 1 when maxChicken is set, and nothing is deducted if the
        // count would drop below zero.
        int cast = 2;
        if (maxChicken) { cast = 1; }
        if (chicken - cast >= 0)
        {
            chicken -= cast;
            PlayerPrefs.SetInt("Chicken", chicken);
            ViewNav.InfoUpdate();
            return true;
        }
        else
        {
            ViewMsg.SimpleOpen("你的鸡腿不够", ViewPayGift.OpenGiftPhy);
            return false;
        }
    }

    public static bool GoldEnough(int cast)
    {
        // Does not deduct; gold changes only through SetGold with values from server replies.
        if (gold - cast >= 0)
        {
            return true;
        }
        else
        {
            ViewMsg.SimpleOpen("金砖不足", ViewPayGift.OpenGiftGold);
            return false;
        }
    }

    public static bool CharmEnough(int limit)
    {
        if (charm >= limit)
        {
            return true;
        }
        else
        {
            ViewMsg.SimpleOpen("你的魅力值不够哦", ViewPayGift.OpenGiftGold);
            return false;
        }
    }

    /// <summary>
    /// This overload caps at 99, above the limit of 10 used by time-based recovery, and does not
    /// refresh the navigation view.
    /// </summary>
    public static void ChickenAdd(int value)
    {
        chicken += value;
        chicken = Mathf.Min(chicken, 99);
        PlayerPrefs.SetInt("Chicken", chicken);
    }
}

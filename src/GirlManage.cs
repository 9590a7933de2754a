/*
 * Lazy singleton that holds each girl's intimacy and power plus a table of dialog strings. Init
 * loads the girls from the saved server string, or from the bundled list when that string yields
 * nothing. It loads the dialogs, adds one power point for each minute away, and starts a recovery
 * coroutine for every girl left below 100. AddExp raises intimacy and spends 10 power through
 * PowerCast. CheckCanTouch gates a touch by power and intimacy level, and GetGirlStr writes the
 * girls back as JSON with the keys Init parses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GirlManage
{

    private static GirlManage instance;

    private byte curGirlID;
    private List<Girl> girlList = new List<Girl>();
    
    private GirlManage() { }

    /// <summary>
    /// Init fills this with Add, so calling Init a second time throws on the repeated dialog ids.
    /// </summary>
    private static Dictionary<int, string> stringDic = new Dictionary<int, string>();


    public static GirlManage Instance
    {
        get
        {

            if (instance == null)
            {
                instance = new GirlManage();
            }
            return instance;
        }
    }

    public Girl GetGirl(int id)
    {
        return girlList[id];
    }

    public void Init()
    {
        string str = PlayerInfo.GirlStr;

        ArrayList array = (ArrayList)NGUIJson.jsonDecode(str);
        // If the saved string decodes to null or an empty list, the bundled default list is used.
        if (array == null || array.Count < 1)
        {
            str = Resources.Load<TextAsset>("GameFiles/Girl").text;
            array = (ArrayList)NGUIJson.jsonDecode(str);
        }

        for (int i = 0; i < array.Count; i++)
        {
            Hashtable table = (Hashtable)array[i];

            int modelId = int.Parse(table["modelId"].ToString());
            int intimacy = int.Parse(table["intimacy"].ToString());
            int intimacyLevel = int.Parse(table["intimacyLevel"].ToString());
            int power = int.Parse(table["power"].ToString());
            Girl girl = new Girl(modelId, intimacy, intimacyLevel, power);
            girlList.Add(girl);
        }

        TextAsset text = Resources.Load<TextAsset>("GameFiles/Dialog");
        array = (ArrayList)NGUIJson.jsonDecode(text.text);
        for (int i = 0; i < array.Count; i++)
        {
            Hashtable table = (Hashtable)array[i];
            stringDic.Add(int.Parse(table["id"].ToString()), table["text"].ToString());
        }

        // Minutes away become power points one for one, capped at 100; power 40 becomes 100 after
        // 90 minutes and 70 after 30.
        int delta = PlayerInfo.GetLeaveTotalMinutes();
        for (int i = 0; i < girlList.Count; i++)
        {
            Girl girl = girlList[i];
            girl.power = Mathf.Min(100, girl.power + delta);
            if (girl.power < 100)
            {
                girl.IsRecover = true;
                CoroutineRunner.StartCoroutineRunner(PowerRecover(girl));
            }
        }
    }

    public void SetCurGirl(byte id)
    {
        curGirlID = id;
    }

    public void AddExp(int id)
    {
        Girl girl = girlList[id];
        if (girl.intimacyLevel < 2)
        {
            // Range with int arguments excludes its maximum, so each touch adds 1 to 5.
            int value = UnityEngine.Random.Range(1, 6);
            girl.intimacy += value;

            ViewInteract.UpdateExpProgress(girl.intimacy);
            ViewInteract.PopHeart(value);

            // Passing 100 raises the level and resets intimacy to 0; 98 plus 5 gives 103, which
            // moves level 0 to level 1 with intimacy 0.
            if (girl.intimacy > 100)
            {
                girl.intimacyLevel++;
                girl.intimacy = 0;
                ViewInteract.UpdateIntimacyLevel(girl.intimacyLevel);
            }
        }
        else
        {
            // From level 2 on, intimacy is held at 100 and each touch only spends power.
            girl.intimacy = 100;
        }

        PowerCast(girl);
    }

    private void PowerCast(Girl girl)
    {
        girl.power -= 10;
        ViewInteract.UpdatePhyProgress(girl);

        // If a coroutine is already recovering this girl, it keeps running while power is below
        // 100, so no second one is started.
        if (girl.IsRecover) { return; }
        if (girl.power < 100)
        {
            girl.IsRecover = true;
            CoroutineRunner.StartCoroutineRunner(PowerRecover(girl));
        }
    }

    public void GirlFullPhy()
    {
        // curGirlID is offset by one to index girlList.
        Girl girl = girlList[curGirlID - 1];
        if (girl.power >= 100)
        {
            ViewMsg.SimpleOpen("女友体力充沛");
        }
        else
        {
            // Only the balance is checked against 5 here; the new gold amount comes from the
            // server reply.
            if (PlayerInfo.GoldEnough(5))
            {
                HTTPSend.GirlFullPhy(PhyFullResult);
            }
        }
    }

    private void PhyFullResult(Hashtable table)
    {
        string result = table["result"].ToString();
        if (result.Equals("success"))
        {
            int gold = int.Parse(table["gold"].ToString());
            PlayerInfo.SetGold(gold);

            Girl girl = girlList[curGirlID - 1];
            girl.power = 100;
            ViewInteract.UpdatePhyProgress(girl);

            HTTPSend.DataSave();
        }
        else
        {
            ViewMsg.SimpleOpen("金币不足");
        }
    }

    /// <summary>
    /// Adds one power point each time more than 10 seconds of frame time have built up, and stops
    /// once power reaches 100; resetting curTime to 0 drops any time past 10 seconds. Power 95
    /// needs five such intervals, a little over 50 seconds.
    /// </summary>
    IEnumerator PowerRecover(Girl girl)
    {
        ViewInteract.UpdateHourGlass(girl);
        Debug.Log("Begin Recover...");
        float curTime = 0;
        while (girl.power < 100)
        {
            curTime += Time.deltaTime;
            if (curTime > 10)
            {
                curTime = 0;
                girl.power += 1;
                ViewInteract.UpdatePhyProgress(girl);
            }
            // Yields one frame so that Time.deltaTime builds up real frame time.
            yield return 1;
        }
        girl.IsRecover = false;
        ViewInteract.UpdateHourGlass(girl);
    }

    /// <summary>
    /// Returns the string "true" when the touch is allowed, otherwise a message. Power below 10 is
    /// checked first. Touch ids 3 and 4 need level 1 or more, id 5 needs level 2 or more, and other
    /// ids need only power. A girl at level 1 with 30 power can use id 4 but not id 5.
    /// </summary>
    public string CheckCanTouch(int girlId, int touchID)
    {
        string tip = "true";
        Girl girl = girlList[girlId];
        if (girl.power < 10)
        {
            tip = "女友体力不够了";
        }
        else if (touchID == 3 || touchID == 4)
        {
            if (girl.intimacyLevel > 0)
            {
                tip = "true";
            }
            else
            {
                tip = "亲密等级不够";
            }
        }
        else if (touchID == 5)
        {
            if (girl.intimacyLevel > 1)
            {
                tip = "true";
            }
            else
            {
                tip = "亲密等级不够";
            }
        }
        return tip;
    }

    public string GetDialog(int ID)
    {
        return stringDic[ID];
    }

    /// <summary>
    /// IsRecover is not written; Init works it out again from power.
    /// </summary>
    public string GetGirlStr()
    {
        ArrayList array = new ArrayList();
        for (int i = 0; i < girlList.Count; i++)
        {
            Hashtable table = new Hashtable();
            Girl girl = girlList[i];
            table["modelId"] = girl.modelId;
            table["intimacy"] = girl.intimacy;
            table["intimacyLevel"] = girl.intimacyLevel;
            table["power"] = girl.power;
            array.Add(table);
        }
        return NGUIJson.jsonEncode(array);
    }
}

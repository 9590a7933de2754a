using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The twelve chapters from the bundled Plot file, with their progress from PlayerInfo.PlotStr. Like
/// GirlManage, a lazy singleton for the main thread; the story list is static so GetStory needs no
/// instance.
/// </summary>
public class PlotManage
{
    private static PlotManage instance;

    private static List<Story> storyList = new List<Story>();

    /// <summary>
    /// Seconds a passed chapter cools down before it can be played again, unless plotCool was bought.
    /// </summary>
    private const int coolTime = 600;

    public static bool InGame;

    private Story curStory;

    private PlotManage() { }

    public static PlotManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlotManage();
            }
            return instance;
        }
    }

    /// <summary>
    /// 1-based chapter id.
    /// </summary>
    public static Story GetStory(int id)
    {
        return storyList[id - 1];
    }

    public void Init()
    {
        storyList.Clear();
        ArrayList array = (ArrayList)NGUIJson.jsonDecode(Resources.Load<TextAsset>("GameFiles/Plot").text);
        for (int i = 0; i < array.Count; i++)
        {
            Hashtable table = (Hashtable)array[i];
            byte id = byte.Parse(table["id"].ToString());
            Story story = new Story(id, table["nickName"].ToString(), table["name"].ToString(), table["tip"].ToString(),
                table["roles"].ToString(), int.Parse(table["startId"].ToString()), int.Parse(table["charmLimit"].ToString()),
                int.Parse(table["mobilitySpend"].ToString()), int.Parse(table["moneySpend"].ToString()),
                int.Parse(table["firstCharm"].ToString()), int.Parse(table["charmReward"].ToString()),
                int.Parse(table["intimacyReward"].ToString()), PlayerPrefs.GetInt("PlotTimer" + id, 0));
            storyList.Add(story);
        }

        // The server keeps the progress as the list that GetPlotStr writes; a new account has none.
        ArrayList progress = NGUIJson.jsonDecode(PlayerInfo.PlotStr) as ArrayList;
        if (progress == null) return;
        foreach (Hashtable table in progress)
        {
            Story story = GetStory(int.Parse(table["id"].ToString()));
            story.complete = int.Parse(table["complete"].ToString());
            story.failCount = int.Parse(table["failCount"].ToString());
            story.isPass = (bool)table["isPass"];
            story.gameCount = int.Parse(table["gameCount"].ToString());
        }
    }

    public string GetPlotStr()
    {
        ArrayList array = new ArrayList();
        foreach (Story story in storyList)
        {
            Hashtable table = new Hashtable();
            table["id"] = story.id;
            table["complete"] = story.complete;
            table["failCount"] = story.failCount;
            table["isPass"] = story.isPass;
            table["gameCount"] = story.gameCount;
            array.Add(table);
        }
        return NGUIJson.jsonEncode(array);
    }

    public bool isFirstPlot()
    {
        return curStory.gameCount <= 1;
    }

    public void ClickEnterStory(byte id)
    {
        Story story = GetStory(id);
        if (CanEnter(story))
        {
            ViewNav.Close();
            StartStory(story);
        }
    }

    /// <summary>
    /// Charm, then a running cool-down (offered to end for gold), then stamina, which is spent here.
    /// </summary>
    private bool CanEnter(Story story)
    {
        curStory = story;
        if (!PlayerInfo.CharmEnough(story.charmLimit))
        {
            return false;
        }
        if (story.countDown > 0)
        {
            ViewMsg.CastGoldOpen("剧情冷却中，花费金砖立即冷却？", story.moneySpend, ClickCoolDown);
            return false;
        }
        return PlayerInfo.ChickenEnough();
    }

    private void StartStory(Story story)
    {
        curStory = story;
        story.gameCount++;
        InGame = true;
        ViewLoad.Open();
        ViewDialog.Open();
        PlotData.Load(story);
        ViewLoad.Close();
        DialogControl.Instance.DialogStart(story.startId);
    }

    private void ClickCoolDown()
    {
        if (PlayerInfo.GoldEnough(curStory.moneySpend))
        {
            HTTPSend.PlotCool(CoolDownResult);
        }
    }

    private void CoolDownResult(Hashtable table)
    {
        if (table["result"].ToString().Equals("success"))
        {
            PlayerInfo.SetGold(int.Parse(table["gold"].ToString()));
            curStory.countDown = 0;
            ViewNav.InfoUpdate();
        }
        else
        {
            ViewMsg.SimpleOpen("金砖不足");
        }
    }

    public void PlotPass()
    {
        string firstPass = curStory.isPass ? "0" : "1";
        curStory.isPass = true;
        ViewHome.UnlockPic(curStory.id);
        if (!PlayerInfo.PlotCool)
        {
            curStory.countDown = coolTime;
            ViewHome.PlotTimer(curStory);
        }
        int charm = PlayerInfo.Charm;
        int gold = PlayerInfo.Gold;
        HTTPSend.PlotEnd("1", firstPass, (table) =>
        {
            EndResult(table);
            ViewResult.ShowSuccess(PlayerInfo.Charm - charm, PlayerInfo.Gold - gold);
        });
    }

    public void GameFail()
    {
        curStory.failCount++;
        int charm = PlayerInfo.Charm;
        int gold = PlayerInfo.Gold;
        HTTPSend.PlotEnd("0", "0", (table) =>
        {
            EndResult(table);
            ViewResult.ShowFail(PlayerInfo.Charm - charm, PlayerInfo.Gold - gold);
        });
    }

    private void EndResult(Hashtable table)
    {
        PlayerInfo.SetCharm(int.Parse(table["charm"].ToString()));
        PlayerInfo.SetGold(int.Parse(table["gold"].ToString()));
    }

    public void Restart()
    {
        if (CanEnter(curStory))
        {
            ViewResult.Close();
            PlotData.Unload();
            StartStory(curStory);
        }
    }

    public void QuitGame()
    {
        InGame = false;
        PlotData.Unload();
        HTTPSend.DataSave();
    }

    /// <summary>
    /// The saved timers run on while the game is closed, so the seconds away are taken off.
    /// </summary>
    public void CalPlotTimer()
    {
        int leave = PlayerInfo.GetLeaveTotalSeconds();
        foreach (Story story in storyList)
        {
            story.countDown -= leave;
            if (story.countDown > 0)
            {
                ViewHome.PlotTimer(story);
            }
            else
            {
                story.countDown = 0;
            }
        }
    }

    public void SaveTimer()
    {
        foreach (Story story in storyList)
        {
            PlayerPrefs.SetInt("PlotTimer" + story.id, story.countDown);
        }
    }

    public void CoolDownAll()
    {
        foreach (Story story in storyList)
        {
            story.countDown = 0;
        }
    }
}

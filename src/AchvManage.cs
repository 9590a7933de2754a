/*
 * Keeps a static table of achievements, built by Init from a bundled JSON list and then marked
 * completed from a server JSON object keyed by achievement id. Each achievement is stored by id in
 * a dictionary and in load order in a list, so callers use positions (GetAchv, GetAward) while
 * server replies use ids. CheckState works out the state of each unfinished achievement from story
 * progress. GetAward sends a claim whose reply marks the achievement completed and sets gold. Init
 * must run first, and a second call throws because Dictionary.Add rejects ids it already holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AchvManage
{
    private static Dictionary<int, Achv> achvDic = new Dictionary<int, Achv>();
    /// <summary>
    /// Ids in file order; a position in this list is the index that GetAchv and GetAward take.
    /// </summary>
    private static List<int> achvIds = new List<int>();

    public static int AchvCount { get { return achvIds.Count; } }

    public static Achv GetAchv(int i)
    {
        return achvDic[achvIds[i]];
    }

    public static void Init(string asyncStr)
    {

        string str = UnityEngine.Resources.Load<UnityEngine.TextAsset>("GameFiles/AchvList").text;

        ArrayList array = (ArrayList)NGUIJson.jsonDecode(str);
        // An empty or undecodable list shows a message and returns before any server state is
        // applied.
        if (array == null || array.Count < 1)
        {
            ViewMsg.SimpleOpen("数据错误");
            return;
        }
        for (int i = 0; i < array.Count; i++)
        {
            Hashtable table = (Hashtable)array[i];

            int id = int.Parse(table["id"].ToString());
            string des = table["des"].ToString();
            string award = table["award"].ToString();

            Achv achv = new Achv(id, des, award);

            achvDic.Add(id, achv);
            achvIds.Add(id);
        }

        // Only a state string of "1" marks an achievement completed; any other value leaves it
        // UNFINISH, and an id missing from the bundled list throws KeyNotFoundException.
        Hashtable achvTable = (Hashtable)NGUIJson.jsonDecode(asyncStr);

        foreach (DictionaryEntry item in achvTable)
        {
            int achvID = int.Parse(item.Key.ToString());
            string state = item.Value.ToString();
            if (state.Equals("1"))
            {
                achvDic[achvID].state = AchvStatus.COMPLETED;
            }
        }
    }

    public static void CheckState()
    {
        for (int i = 0; i < achvIds.Count; i++)
        {
            Achv achv = achvDic[achvIds[i]];
            if (achv.state == AchvStatus.COMPLETED) { continue; }

            // The id encodes rule and story: the hundreds give the type and the last two digits
            // the story, so id 205 is type 2 on story 5, met at three or more failures; types
            // other than 1 to 3 keep their state.
            int type = achv.id / 100;
            int storyId = achv.id % 100;
            Story story = PlotManage.GetStory(storyId);
            if (type == 1)
            {
                if (story.isPass)
                {
                    achv.state = AchvStatus.WAITFORRECOVERY;
                }
                else
                {
                    achv.state = AchvStatus.UNFINISH;
                }
            }
            else if (type == 2)
            {
                if (story.failCount >= 3)
                {
                    achv.state = AchvStatus.WAITFORRECOVERY;
                }
                else
                {
                    achv.state = AchvStatus.UNFINISH;
                }
            }
            else if (type == 3)
            {
                if (story.complete >= 100)
                {
                    achv.state = AchvStatus.WAITFORRECOVERY;
                }
                else
                {
                    achv.state = AchvStatus.UNFINISH;
                }
            }
        }
    }

    public static void GetAward(int id)
    {
        // The argument is a list position, turned here into the achievement id sent to the server.
        HTTPSend.AchvAward(achvIds[id], AwardResult);
    }

    private static void AwardResult(Hashtable table)
    {
        int gold = int.Parse(table["gold"].ToString());
        int achvID = int.Parse(table["achvID"].ToString());

        // The reply's achvID, not the requested position, decides which achievement is marked.
        achvDic[achvID].state = AchvStatus.COMPLETED;

        PlayerInfo.SetGold(gold);
        ViewNav.InfoUpdate();

        ViewAchv.AwardSuccess();
    }

}

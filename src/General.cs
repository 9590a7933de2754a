/// <summary>
/// Declares the plain records the game fills from JSON: stories with their costs, rewards and live
/// progress, girls, scene nodes with their characters, choice screens and buttons, constellation
/// profiles, FAQ questions and answers, shop products and achievements. Story, Girl, RoleObject and
/// Achv are classes, so every holder of one shares the same object, while the structs are copied on
/// assignment. AchvManage reads a story's isPass, failCount and complete to decide achievement
/// states.
/// </summary>
public class Story
{
    public byte id;
    public string nickName;
    public string name;
    public string tip;
    public string roles;
    public int startId;

    public int charmLimit;
    public int mobilitySpend;
    public int moneySpend;

    public int firstCharm;
    public int charmReward;
    public int intimacyReward;

    //下面的参数是实时的
    public bool isDownLoad;
    public bool isPay;

    /// <summary>
    /// AchvManage.CheckState compares complete with 100 and failCount with 3, and type 1
    /// achievements are met by isPass.
    /// </summary>
    public int complete;
    public int failCount;
    public bool isPass;

    public int gameCount;
    public int countDown;

    public Story(byte id, string nickName, string name, string tip, string roles, int startId,
        int charmLimit, int mobilitySpend, int moneySpend, int firstCharm, int charmReward, int intimacyReward,int countDown)
    {
        this.id = id;
        this.nickName = nickName;
        this.name = name;
        this.tip = tip;
        this.roles = roles;
        this.startId = startId;

        this.charmLimit = charmLimit;
        this.mobilitySpend = mobilitySpend;
        this.moneySpend = moneySpend;
        this.firstCharm = firstCharm;
        this.charmReward = charmReward;
        this.intimacyReward = intimacyReward;

        // Live progress always starts cleared; only the fixed settings and countDown come from the
        // caller.
        this.isDownLoad = false;
        this.isPay = false;

        this.complete = 0;
        this.failCount = 0;
        this.isPass = false;

        this.gameCount = 0;
        this.countDown = countDown;
    }
}

/// <summary>
/// Mutable per-girl state: GirlManage raises power over time and uses IsRecover, false at creation,
/// so that only one recovery coroutine runs for each girl.
/// </summary>
public class Girl
{
    public int modelId;
    public int intimacy;
    public int intimacyLevel;
    public int power;

    public bool IsRecover;

    public Girl(int modelId, int intimacy, int intimacyLevel, int power)
    {
        this.modelId = modelId;
        this.intimacy = intimacy;
        this.intimacyLevel = intimacyLevel;
        this.power = power;
        this.IsRecover = false;
    }
}

/// <summary>
/// Record of one scene node; roles is an array reference, so copies of the struct share the same
/// RoleObject instances.
/// </summary>
public struct BaseObject
{
    public int id;
    public int chooseID;
    public int nextId;
    public byte bgId;
    public byte musicId;
    public RoleObject[] roles;
    public string widget;
    public string effect;
    public byte soundId;
    public int textId;
    public byte curRole;
    public string eventId;

    public BaseObject(int id, int chooseID, int nextId, byte bgId, byte musicId, RoleObject[] roles, string widget, string effect, byte soundId, int textId, byte curRole,string eventId)
    {
        this.id = id;
        this.chooseID = chooseID;
        this.nextId = nextId;
        this.bgId = bgId;
        this.musicId = musicId;
        this.roles = roles;
        this.widget = widget;
        this.effect = effect;
        this.soundId = soundId;
        this.textId = textId;
        this.curRole = curRole;
        this.eventId = eventId;
    }
}

/// <summary>
/// Kept as a class, so a change to one instance shows in every node whose roles array holds it.
/// </summary>
public class RoleObject
{
    public byte roleId;
    public byte phizId;
    public float ratio;
    public UnityEngine.Vector3 rolePos;
    public UnityEngine.Vector3 movePos;

    public RoleObject(byte roleId, byte phizId, float ratio, UnityEngine.Vector3 rolePos, UnityEngine.Vector3 movePos)
    {
        this.roleId = roleId;
        this.phizId = phizId;
        this.ratio = ratio;
        this.rolePos = rolePos;
        this.movePos = movePos;
    }
}

/// <summary>
/// btns is an array reference, so copies of a SelectObject share one list of button ids.
/// </summary>
public struct SelectObject
{
    public int id;
    public byte bgId;
    public byte musicId;
    public int[] btns;

    public SelectObject(int id, byte bgId, byte musicId, int[] btns)
    {
        this.id = id;
        this.bgId = bgId;
        this.musicId = musicId;
        this.btns = btns;
    }
}

/// <summary>
/// Value record for one button; the constructor stores each argument unchanged.
/// </summary>
public struct BtnObject
{
    public int id;
    public int nextId;
    public byte uiBoxId;
    public int textId;
    public byte soundId;
    public int eventId;
    public int score;

    public BtnObject(int id, int nextId, byte uiBoxId, int textId, byte soundId, int eventId, int score)
    {

        this.id = id;
        this.nextId = nextId;
        this.uiBoxId = uiBoxId;
        this.textId = textId;
        this.soundId = soundId;
        this.eventId = eventId;
        this.score = score;
    }
}

/// <summary>
/// Every profile detail, lucky number included, is kept as a display string; only id is numeric.
/// </summary>
public struct ConstellationObject
{
    public byte id;
    public string name;
    public string birth;
    public string desc;

    public string keyword;
    public string summary;
    public string feature;
    public string color;
    public string jewelry;
    public string property;
    public string luckyNum;
    public string country;

    public ConstellationObject(byte id, string name, string birth, string desc,
        string keyword, string summary, string feature, string color,
        string jewelry, string property, string luckyNum, string country)
    {
        this.id = id;
        this.name = name;
        this.birth = birth;
        this.desc = desc;

        this.keyword = keyword;
        this.summary = summary;
        this.feature = feature;
        this.color = color;
        this.jewelry = jewelry;
        this.property = property;
        this.luckyNum = luckyNum;
        this.country = country;
    }
}

/// <summary>
/// FAQManage.Init builds these in file order, so a question's list position, not its id, is what
/// GetFAQObject takes.
/// </summary>
public struct FAQObject
{
    public int id;
    public int ans_a;
    public int ans_b;
    public int ans_c;

    public FAQObject(int id, int ans_a, int ans_b, int ans_c)
    {
        this.id = id;
        this.ans_a = ans_a;
        this.ans_b = ans_b;
        this.ans_c = ans_c;
    }
}

/// <summary>
/// FAQManage.Init sets IsCorrect when the answer's code field is "1".
/// </summary>
public struct FAQContent
{
    public int id;
    public string text;
    public bool IsCorrect;

    public FAQContent(int id, string text, bool IsCorrect)
    {
        this.id = id;
        this.text = text;
        this.IsCorrect = IsCorrect;
    }
}

/// <summary>
/// Every field, price included, is kept as a string.
/// </summary>
public struct Product
{
    public string id;
    public string payCode;
    public string name;
    public string price;
    public Product(string id, string payCode, string name, string price)
    {
        this.id = id;
        this.payCode = payCode;
        this.name = name;
        this.price = price;
    }
}

/// <summary>
/// Achievements start UNFINISH; AchvManage.Init, CheckState and AwardResult change state on the
/// shared instance.
/// </summary>
public class Achv
{
    public int id;
    public string des;
    public string award;

    public AchvStatus state;

    public Achv(int id, string des, string award)
    {
        this.id = id;
        this.des = des;
        this.award = award;
        this.state = AchvStatus.UNFINISH;
    }

}

/*
 * Tests that play the game by sending it newline-separated scripts of click, wait, type, show and
 * where commands, then read widget text back from the printed lines through Shown. Most tests
 * start a Game, while some first set up an account on the server through Account or Post and log
 * into it with --force-login. Several dialog tests replace chapter 1's data file after Login and
 * before Enter, so the story they play is built from the Bundle JSON. StoreRules drives Player
 * directly and collects its output line by line.
 */
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules that the jobs rest on, grouped by the part that holds them.</summary>
public class DialogRules
{
    [Fact]
    public void ClicksFasterThanTheGateDoNotSkipSteps()
    {
        using var game = new Game();
        // The two clicks have no wait between them, so only the first advances: the label stays on
        // the second line and choice button 1 is never shown.
        string shown = game.Do(Login + "\n" + Enter + "\nclick GamePanel/DialogPanel/ClickArea\nclick GamePanel/DialogPanel/ClickArea\nshow GamePanel");
        Assert.Equal("第1章 对白2", Shown(shown, "GamePanel/DialogPanel/SourceItem/Label"));
        Assert.Null(Shown(shown, "GamePanel/ChoosePanel/Btns/1"));
    }

    [Fact]
    public void AChapterLeftOnItsEventStepStartsAfreshWhenEnteredAgain()
    {
        using var game = new Game();
        // Choosing button 1 leads into an event step; leaving through pause and home then entering
        // again must restart chapter 1, so one Next lands on the second line instead of resolving
        // the old event into a result panel.
        string shown = game.Do(Login + "\n" + Enter + "\n" + Next + "\n" + Next + "\nclick GamePanel/ChoosePanel/Btns/1\nwait 0.4\n" +
            "click GamePanel/DialogPanel/Menu/btn_Pause\nclick GamePanel/PausePanel/btn_Home\n" + Enter + "\n" + Next + "\nwait 1\nshow GamePanel");
        Assert.Equal("第1章 对白2", Shown(shown, "GamePanel/DialogPanel/SourceItem/Label"));
        Assert.Null(Shown(shown, "GamePanel/GameResultPanel/Success"));
    }

    /// <summary>Button 1 scores 130 into a kind-3 event (last two digits against 50); button 2 scores 25 into a kind-2 event that opens choice 2 or 3. Role 2 moves from the second place in step 10 to the first in step 13.</summary>
    static readonly string Bundle = "{\"Progress\":{\"choose\":[],\"btn\":[]},\"BaseEvent\":[" +
        Step(10, 0, 11, "0", Role(1, -120) + "," + Role(2, 120) + ",null") + "," + Step(11, 1, 0, "0") + "," + Step(13, 0, 2, "3&50&14&15", Role(2, -120) + ",null,null") + "," + Step(16, 0, 2, "2&20&2&3") + "," +
        Step(14, 0, 1, "0") + "," + Step(15, 0, 0, "0") + "],\"Choose\":[" + Choose(1, "1,2") + "," + Choose(2, "3") + "," + Choose(3, "4") +
        "],\"Btn\":[" + Btn(1, 13, 130) + "," + Btn(2, 16, 25) + "," + Btn(3, 14, 0) + "," + Btn(4, 15, 0) + "],\"Text\":[{\"id\":1,\"text\":\"line\"}," +
        "{\"id\":2,\"text\":\"answer\"}]}";
    /// <summary>
    /// Builds one BaseEvent step as JSON; roles fills the three stage places in order, with "null"
    /// for an empty place, and e is the eventId text split by '&amp;' (for example
    /// "3&amp;50&amp;14&amp;15" on step 13). With Enter landing on step 10, Next moves to step 11,
    /// whose chooseID 1 opens the choice with buttons 1 and 2.
    /// </summary>
    static string Step(int id, int choose, int next, string e, string roles = "null,null,null") =>
        $"{{\"id\":{id},\"chooseID\":{choose},\"nextId\":{next},\"bgId\":1,\"musicId\":1,\"roles\":[{roles}],\"widget\":\"null\",\"effect\":\"0\",\"soundId\":0,\"textId\":1,\"curRole\":0,\"eventId\":\"{e}\"}}";
    /// <summary>
    /// Sets rolePos and movePos to the same point (x, 0), so the place the role is drawn at is
    /// fixed by its slot's x.
    /// </summary>
    static string Role(int id, int x) => $"{{\"roleId\":{id},\"phizId\":1,\"ratio\":1,\"rolePos\":[{x},0],\"movePos\":[{x},0]}}";
    static string Choose(int id, string btns) => $"{{\"id\":{id},\"bgId\":1,\"musicId\":1,\"btns\":[{btns}]}}";
    /// <summary>
    /// Every button shows text 2 ("answer") and has eventId 0, so the score and nextId alone decide
    /// where it leads.
    /// </summary>
    static string Btn(int id, int next, int score) => $"{{\"id\":{id},\"nextId\":{next},\"uiBoxId\":1,\"textId\":2,\"soundId\":0,\"eventId\":0,\"score\":{score}}}";

    [Fact]
    public void EventsOfKindThreeCompareTheLastTwoDigitsAndKindTwoOpensAChoice()
    {
        using var game = new Game();
        game.Do(Login);
        // Written between Login and Enter, so entering chapter 1 reads the Bundle steps.
        File.WriteAllText(Path.Combine(game.Data, "Constellation/GameAsset/story_1/data"), Bundle);
        // Button 1 goes to step 13 with score 130; its last two digits are 30, below the 50 in the
        // event, and the test expects the Fail panel.
        string kind3 = game.Do(Enter + "\n" + Next + "\nclick GamePanel/ChoosePanel/Btns/1\n" + Next + "\nwait 1\nshow GamePanel/GameResultPanel");
        Assert.Equal("", Shown(kind3, "GamePanel/GameResultPanel/Fail"));
        // Button 2 goes to step 16 with score 25; the test expects choice 2 to open (button 3
        // only), not choice 3, which would show button 4.
        string kind2 = game.Do("click GamePanel/GameResultPanel/Menu/btn_ReStart\nwait 0.4\n" + Next + "\nclick GamePanel/ChoosePanel/Btns/2\n" + Next + "\nshow GamePanel/ChoosePanel");
        Assert.Equal("answer", Shown(kind2, "GamePanel/ChoosePanel/Btns/3/Label"));
        Assert.Null(Shown(kind2, "GamePanel/ChoosePanel/Btns/4/Label"));
        // Button 3 leads to step 14, and from there the chapter ends in the Success panel.
        string passed = game.Do("click GamePanel/ChoosePanel/Btns/3\nwait 1\nshow GamePanel/GameResultPanel");
        Assert.Equal("", Shown(passed, "GamePanel/GameResultPanel/Success"));
    }

    [Fact]
    public void ARoleThatMovesToALowerPlaceStaysOnStage()
    {
        using var game = new Game();
        game.Do(Login);
        File.WriteAllText(Path.Combine(game.Data, "Constellation/GameAsset/story_1/data"), Bundle);
        // Role 2 starts in the second place at x 120 on step 10 and is placed first at x -120 on
        // step 13; it must still be present at -120 after the change.
        string shown = game.Do(Enter + "\n" + Next + "\nclick GamePanel/ChoosePanel/Btns/1\nwait 0.4\nwhere GamePanel/DialogPanel/View/RoleContainer/role_2");
        Assert.Contains("GamePanel/DialogPanel/View/RoleContainer/role_2 at -120, 0", shown);
    }

    [Fact]
    public void BackFlowTakesBackTheLastAnswerFastForwardSkipsToAReachedChoiceAndTheDebugPanelJumps()
    {
        using var game = new Game(null, null, "--debug");
        // The Menu is shown before any choice is reached, so fast-forward is absent; BackFlow is
        // pressed twice to take back the answer to choice 1 before button 2 is picked.
        string first = game.Do(Login + "\n" + Enter + "\nshow GamePanel/DialogPanel/Menu\n" + Next + "\n" + Next + "\nclick GamePanel/ChoosePanel/Btns/1\n" +
            "click GamePanel/DialogPanel/Menu/btn_BackFlow\nclick GamePanel/DialogPanel/Menu/btn_BackFlow\nclick GamePanel/ChoosePanel/Btns/2\nshow GamePanel/DebugPanel\n" + Next + "\nwait 1\nshow GamePanel/GameResultPanel");
        Assert.Null(Shown(first, "GamePanel/DialogPanel/Menu/btn_FastForward"));
        // Only button 2's score remains after the BackFlow, so the debug panel reads 10.
        Assert.Equal("Score:10", Shown(first, "GamePanel/DebugPanel/Score"));
        Assert.Equal("", Shown(first, "GamePanel/GameResultPanel/Fail"));
        // After the first run has reached choice 1, fast-forward lands on it at once; typing 14
        // into the debug jump tool then moves play straight to a step that ends in Success.
        string second = game.Do("click GamePanel/GameResultPanel/Menu/btn_ReStart\nclick GamePanel/DialogPanel/Menu/btn_FastForward\nshow GamePanel/ChoosePanel\n" +
            "type GamePanel/DebugPanel/JumpTool/Input 14\nclick GamePanel/DebugPanel/JumpTool/Jump\nwait 1\nshow GamePanel/GameResultPanel");
        Assert.Equal("第1章 选项1", Shown(second, "GamePanel/ChoosePanel/Btns/1/Label"));
        Assert.Equal("", Shown(second, "GamePanel/GameResultPanel/Success"));
    }
}

public class PlotRules
{
    /// <summary>
    /// Reads the account's progress from the server: data.plotStr is itself a JSON array that is
    /// parsed again, and the entry whose id equals chapter is returned; First throws if that
    /// chapter has no entry.
    /// </summary>
    static JsonElement Progress(string id, int chapter)
    {
        string plotStr = Post("/Login/UserInfo/", new { ID = id }).GetProperty("data").GetProperty("plotStr").GetString();
        return JsonDocument.Parse(plotStr).RootElement.EnumerateArray().First(s => s.GetProperty("id").GetInt32() == chapter);
    }

    [Fact]
    public void AFailIsCountedPaysALittleCharmAndRestartPlaysFromTheStartForStamina()
    {
        string id = Account();
        using var game = new Game(null, null, "--force-login", id);
        // Play(2) ends chapter 1 in a fail that pays +2 charm and no gold.
        string failed = game.Do(Login + "\n" + Play(2) + "\nshow GamePanel/GameResultPanel");
        Assert.Equal("+2", Shown(failed, "GamePanel/GameResultPanel/Reward/Charm/Value"));
        Assert.Null(Shown(failed, "GamePanel/GameResultPanel/Reward/Gold/Value"));
        var progress = Progress(id, 1);
        Assert.Equal((1, false), (progress.GetProperty("failCount").GetInt32(), progress.GetProperty("isPass").GetBoolean()));
        // Stamina goes 10 → 8 for the first play and 8 → 6 for the restart, so each play costs 2;
        // the restart also starts over from the first line without the Fail panel.
        string restarted = game.Do("click GamePanel/GameResultPanel/Menu/btn_ReStart\nshow GamePanel\nclick GamePanel/DialogPanel/Menu/btn_Pause\n" +
            "click GamePanel/PausePanel/btn_Home\nshow NavPanel/Top");
        Assert.Equal("第1章 对白1", Shown(restarted, "GamePanel/DialogPanel/SourceItem/Label"));
        Assert.Null(Shown(restarted, "GamePanel/GameResultPanel/Fail"));
        Assert.Equal("6/10", Shown(restarted, "NavPanel/Top/Phy/Value"));
        Assert.Equal("2", Shown(restarted, "NavPanel/Top/Charm/Value"));
    }

    [Fact]
    public void CharmIsCheckedBeforeStaminaIsSpent()
    {
        using var game = new Game();
        // Item_2 is picked with too little charm: the message appears, stamina stays 10/10 and the
        // game never opens.
        string shown = game.Do(Login + "\nclick NavPanel/Home/Grid/Item_2\n" + Enter + "\nshow MsgPanel/Content/Label\nshow NavPanel/Top/Phy\nshow GamePanel");
        Assert.Equal("你的魅力值不够哦", Shown(shown, "MsgPanel/Content/Label"));
        Assert.Equal("10/10", Shown(shown, "NavPanel/Top/Phy/Value"));
        Assert.Null(Shown(shown, "GamePanel/DialogPanel/ClickArea"));
    }

    [Fact]
    public void CompletionCountsEachButtonOnceAndIsKeptInTheChaptersProgress()
    {
        using var game = new Game();
        // Restarts chapter 1, walks to choice 1, picks the given button and waits out the result.
        string Again(int button) => "click GamePanel/GameResultPanel/Menu/btn_ReStart\nwait 0.4\n" + Next + "\n" + Next +
            $"\nclick GamePanel/ChoosePanel/Btns/{button}\n" + Next + "\nwait 1";
        // Button 2 played twice still gives 33%, one of three buttons; adding button 3 raises it
        // to 66%.
        string shown = game.Do(Login + "\n" + Play(2) + "\n" + Again(2) + "\nclick GamePanel/GameResultPanel/Menu/btn_Quit\nshow NavPanel/Home/Des/Info/Progress\n" +
            Play(3) + "\nclick GamePanel/GameResultPanel/Menu/btn_Quit\nshow NavPanel/Home/Des/Info/Progress");
        // Takes each printed Progress value, the text between the first pair of quotes on its
        // line.
        Assert.Equal(new[] { "33%", "66%" }, shown.Split('\n').Where(l => l.Contains("Progress/Value")).Select(l => l.Split('"')[1]));
        string progress = File.ReadAllText(Path.Combine(game.Data, "Constellation/GameAsset/story_1/Progress.txt"));
        var saved = JsonDocument.Parse(progress).RootElement;
        // The progress file keeps the reached choice once and each picked button once, in order.
        Assert.Equal("[1]|[2,3]", saved.GetProperty("choose").GetRawText() + "|" + saved.GetProperty("btn").GetRawText());
    }
}

public class GirlRules
{
    [Fact]
    public void TouchesNeedStaminaAndLevelsAndALevelUpComesPastOneHundred()
    {
        // Girl 1 starts at intimacy 100 on level 0 with full power; girl 2 is on level 2 but has
        // only 5 power.
        string id = Account("[{\"id\":1,\"complete\":100,\"failCount\":0,\"isPass\":true,\"gameCount\":3},{\"id\":2,\"complete\":33,\"failCount\":0,\"isPass\":true,\"gameCount\":1}]",
            "[{\"modelId\":1,\"intimacy\":100,\"intimacyLevel\":0,\"power\":100},{\"modelId\":2,\"intimacy\":0,\"intimacyLevel\":2,\"power\":5}]");
        using var game = new Game(DataWith($"{{\"LeaveTime\":\"{DateTime.Now}\"}}"), null, "--force-login", id);
        // The first touch_3 is refused at level 0; touch_1 lifts intimacy past 100 to level 1,
        // after which touch_3 succeeds and touch_5 is refused, giving two level tips in all.
        string level0 = game.Do(Login + "\nclick NavPanel/Home/Des/Info/Btn_Favorite\nclick InteractPanel/Des/Picture/touch_3\nshow TipPanel\n" +
            "click InteractPanel/Des/Picture/touch_1\nclick InteractPanel/Des/Picture/touch_3\nclick InteractPanel/Des/Picture/touch_5\nshow TipPanel\nshow InteractPanel");
        Assert.Equal("icon_lev_1", Shown(level0, "InteractPanel/GirlInfo/Intimacy").Replace("sprite ", ""));
        Assert.Matches("^女友1 触摸3 台词[01]$", Shown(level0, "InteractPanel/DialogArea/Item/Label"));
        Assert.Equal("value 0.8", Shown(level0, "InteractPanel/GirlInfo/PhyProgress"));
        Assert.Equal(2, level0.Split('\n').Count(l => l == "TipPanel/Label \"亲密等级不够\""));
        // The secret photo shows cg_1, while the secret stays locked behind an intimacy
        // requirement.
        string cg = game.Do("click InteractPanel/GirlInfo/Btn_SecretPhoto\nclick InteractPanel/GirlInfo/Btn_Secret\nshow MsgPanel/Content/Label\nshow InteractPanel/Des/CG");
        Assert.Equal("texture cg_1", Shown(cg, "InteractPanel/Des/CG"));
        Assert.Equal("需要：亲密度达到【亲密】", Shown(cg, "MsgPanel/Content/Label"));
        // Girl 2's level would allow the touch, but her 5 power is too little, so the stamina tip
        // appears.
        string girl2 = game.Do("click InteractPanel/HeadView/HeadGrid/Item_2\nclick InteractPanel/Des/Picture/touch_1\nshow TipPanel\n" +
            "click InteractPanel/GirlInfo/Btn_Secret\nshow InteractPanel/GirlInfo/Btn_Secret");
        Assert.Equal("女友体力不够了", Shown(girl2, "TipPanel/Label"));
        Assert.Equal("女友2的秘密", Shown(girl2, "InteractPanel/GirlInfo/Btn_Secret/Label"));
    }
}

public class StaminaRules
{
    [Fact]
    public void BoughtPacksHalveThePlayCostAndSkipTheCoolDown()
    {
        string id = Account();
        // The pay callback for item 1100 is posted to the server before the game logs in.
        Post("/ThirdParty/MiGu/pay_callback.php", new { ID = id, itemID = 1100 });
        using var game = new Game(null, null, "--force-login", id);
        // After the bought pack, a play costs 1 instead of 2, so stamina reads 9/10; the chapter
        // shows no cool-down timer and can be entered again at once.
        string shown = game.Do(Login + "\n" + Play(1) + "\nclick GamePanel/GameResultPanel/Menu/btn_Quit\nwait 1.1\nshow NavPanel\n" + Enter + "\nshow GamePanel/DialogPanel/SourceItem");
        Assert.Equal("9/10", Shown(shown, "NavPanel/Top/Phy/Value"));
        Assert.Null(Shown(shown, "NavPanel/Home/Grid/Item_1/Time"));
        Assert.Equal("第1章 对白1", Shown(shown, "GamePanel/DialogPanel/SourceItem/Label"));
    }
}

public class AchvRules
{
    [Fact]
    public void EachKindBecomesClaimableByItsOwnRule()
    {
        // Chapter 2 has complete 66 and failCount 3; chapter 3 has complete 100 but is not passed,
        // with failCount 2.
        string id = Account("[{\"id\":2,\"complete\":66,\"failCount\":3,\"isPass\":false,\"gameCount\":3}," +
            "{\"id\":3,\"complete\":100,\"failCount\":2,\"isPass\":false,\"gameCount\":3}]");
        using var game = new Game(null, null, "--force-login", id);
        string shown = game.Do(Login + "\nclick NavPanel/BottomNav/Btn_Achv\nshow NavPanel/AchvPanel/Panel/Grid");
        string Row(int i, string part) => Shown(shown, $"NavPanel/AchvPanel/Panel/Grid/achv_{i}/{part}");
        // A row with Value text and no Get button is still in progress; a row with a Get button
        // and no Value can be claimed.
        Assert.Equal(("0/1", null), (Row(1, "Value"), Row(1, "Get")));
        Assert.Equal((null, "[button]"), (Row(13, "Value"), Row(13, "Get")));
        Assert.Equal(("2/3", null), (Row(14, "Value"), Row(14, "Get")));
        // 66/100 mirrors chapter 2's complete of 66.
        Assert.Equal(("66/100", null), (Row(25, "Value"), Row(25, "Get")));
        Assert.Equal((null, "[button]"), (Row(26, "Value"), Row(26, "Get")));
    }
}

public class QuizRules
{
    [Fact]
    public void TheQuizResumesAtTheSavedQuestion()
    {
        using var game = new Game();
        // Answering question 1 and waiting 2.1 seconds lets the quiz move on to the next question,
        // whose text is read here.
        string first = game.Do(Login + "\nclick NavPanel/BottomNav/Btn_FAQ\nclick NavPanel/FAQPanel/Content/Btns/Btn_1\nwait 2.1\nshow NavPanel/FAQPanel/Content/Text");
        string again = game.Do("click NavPanel/BottomNav/Btn_Home\nclick NavPanel/BottomNav/Btn_FAQ\nshow NavPanel/FAQPanel/Content/Text");
        // Reopening the quiz resumes at question 2 with the same text as before leaving.
        Assert.Equal("第  2/10  题", Shown(again, "NavPanel/FAQPanel/Content/Text/QuestionNumb"));
        Assert.Equal(Shown(first, "NavPanel/FAQPanel/Content/Text/Label"), Shown(again, "NavPanel/FAQPanel/Content/Text/Label"));
    }
}

/// <summary>The only in-process game of the run: it alone switches the channel SDK's stand-in to paid.</summary>
public class StoreRules
{
    [Fact]
    public void APaidGiftPackIsCreditedOnMiguAndCannotBeBoughtTwice()
    {
        // Set before Player.Start, together with PaymentsSucceed, so the in-process game talks to
        // the test server and its payments go through.
        Environment.SetEnvironmentVariable("CONSTELLATION_SERVER", ServerUrl);
        AndroidJavaObject.PaymentsSucceed = true;
        Player.Start(new[] { "--data", Directory.CreateTempSubdirectory("game").FullName, "--channel", "MIGU" });
        // Sends each command line to Player.Run on its own and joins all the lines it returns.
        List<string> Run(string commands) => commands.Split('\n').SelectMany(Player.Run).ToList();
        Run(Login + "\nclick NavPanel/BottomNav/Btn_Store\nclick NavPanel/Store/GoldGrid/Item_3\nwait 0.1");
        string shown = string.Join("\n", Run("show NavPanel"));
        Assert.Equal("120", Shown(shown, "NavPanel/Top/Gold/Value"));
        // After buying gold pack 3, gold reads 120 and the Hot mark is gone; the prop item 1
        // button is disabled.
        Assert.Equal("", Shown(shown, "NavPanel/Store/GoldGrid/Item_3/Buy"));
        Assert.Null(Shown(shown, "NavPanel/Store/GoldGrid/Item_3/Hot"));
        Assert.Equal("[disabled button]", Shown(shown, "NavPanel/Store/PropGrid/Item_1"));
        // Buying the same pack a second time is refused with a tip, and gold stays at 120.
        string again = string.Join("\n", Run("click NavPanel/Store/GoldGrid/Item_3\nwait 0.1\nshow TipPanel\nshow NavPanel/Top/Gold"));
        Assert.Equal("你已经购买此礼包", Shown(again, "TipPanel/Label"));
        Assert.Equal("120", Shown(again, "NavPanel/Top/Gold/Value"));
    }
}

public class LoginRules
{
    [Fact]
    public void AForcedLoginUsesTheGivenAccount()
    {
        string id = Account();
        // A prop bought straight on the server before login must show in the forced account: charm
        // 5 and gold 15.
        Post("/Store/BuyProp/", new { ID = id, propID = "3" });
        using var game = new Game(null, null, "--force-login", id);
        string shown = game.Do(Login + "\nshow NavPanel/Top");
        Assert.Equal(("5", "15"), (Shown(shown, "NavPanel/Top/Charm/Value"), Shown(shown, "NavPanel/Top/Gold/Value")));
    }

    [Fact]
    public void OtherChannelsSignInThroughTheSdk()
    {
        using var game = new Game(null, null, "--channel", "XIAOMI");
        string shown = game.Do(Login + "\nshow NavPanel/Top/Gold");
        string device = File.ReadAllText(Path.Combine(game.Data, "device_id"));
        Assert.Contains("SDK Login", game.Log);
        // The SDK user id is "sdk" followed by the first 8 characters of the saved device id.
        Assert.Contains($"\"userID\":\"sdk{device[..8]}\"", game.Log);
        Assert.Equal("20", Shown(shown, "NavPanel/Top/Gold/Value"));
    }
}

public class ServerRefusals
{
    [Fact]
    public void TheServersRefusalIsShownAndItsAnswerIsNotApplied()
    {
        string id = Account();
        using var game = new Game(null, null, "--force-login", id);
        game.Do(Login);
        // Signing in and buying 8 props straight on the server leaves the game's own view of the
        // account out of date.
        Post("/Login/Sign/", new { ID = id });
        for (int i = 0; i < 8; i++) Post("/Store/BuyProp/", new { ID = id, propID = "3" });
        // The server refuses the second sign-in: its message is shown and the sign button stays
        // clickable.
        string signed = game.Do("click SignPanel/btn_Sign\nshow MsgPanel/Content/Label\nshow SignPanel");
        Assert.Equal("今天已经签到过了", Shown(signed, "MsgPanel/Content/Label"));
        Assert.Equal("[button]", Shown(signed, "SignPanel/btn_Sign"));
        string bought = game.Do("click MsgPanel/Content/btn_Confirm\nclick NavPanel/BottomNav/Btn_Store\nclick NavPanel/Store/PropGrid/Item_0\nshow MsgPanel/Content/Label\nshow NavPanel/Top");
        Assert.Equal("购买异常:金砖不足", Shown(bought, "MsgPanel/Content/Label"));
        // The refused purchase changes nothing shown: gold stays at the 20 the game held before
        // the server-side purchases.
        Assert.Equal("20", Shown(bought, "NavPanel/Top/Gold/Value"));
    }
}

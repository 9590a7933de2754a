/*
 * Drives the built player through Game, one xUnit fact per feature. Each test types commands such
 * as click, wait and show into a player process, then reads the printed object paths back with
 * Shown and Number and checks them, the game's log, its PlayerPrefs file or the test server. Tests
 * that check what survives a restart keep the first Game's data folder and start a second player
 * on it. Tests that need saved progress first make a server account with Account and pass its ID
 * through --force-login. Most numbers checked start from a new account's values: 0 charm, 20 gold
 * and 10 of 10 stamina.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>One test a job, each run from the player as a user types it.</summary>
public class JobTests
{
    [Fact]
    public void FirstRun_CopiesTheTwelveChaptersThenOpensLogin()
    {
        string data;
        // The first player is quit right after it starts, so the second start on the same data
        // folder must complete the chapter copy that was cut short; the loop below checks all
        // twelve chapters were logged and written.
        using (var quitWhileCopying = new Game()) data = quitWhileCopying.Data;
        using var game = new Game(data);
        string shown = game.Do("wait 3\nshow LoginPanel\n" + Login + "\n" + Enter + "\nshow GamePanel/DialogPanel");
        for (int i = 1; i <= 12; i++)
        {
            Assert.Contains($"story_{i}  OK", game.Log);
            Assert.True(File.Exists(Path.Combine(game.Data, $"Constellation/GameAsset/story_{i}/data")));
            Assert.True(File.Exists(Path.Combine(game.Data, $"Constellation/GameAsset/story_{i}/Progress.txt")));
        }
        // show prints a button that has no text as [button], and a disabled one as [disabled
        // button].
        Assert.Equal("[button]", Shown(shown, "LoginPanel/Btn_Login"));
        Assert.Equal("第1章 对白1", Shown(shown, "GamePanel/DialogPanel/SourceItem/Label"));
    }

    [Fact]
    public void Login_ShowsTheNewAccountOnHome()
    {
        using var game = new Game();
        string shown = game.Do(Login + "\nshow NavPanel/Top\nshow LoginPanel");
        // These are a new account's start values, which the other tests build their expected
        // numbers on.
        Assert.Equal("0", Shown(shown, "NavPanel/Top/Charm/Value"));
        Assert.Equal("20", Shown(shown, "NavPanel/Top/Gold/Value"));
        Assert.Equal("10/10", Shown(shown, "NavPanel/Top/Phy/Value"));
        // Null means show printed no such path: once logged in, the login panel's button is gone.
        Assert.Null(Shown(shown, "LoginPanel/Btn_Login"));
    }

    /// <summary>
    /// Each wheel slot as (charm, gold, stamina), the order in which the reward tuple below is
    /// built; every slot gives exactly one kind.
    /// </summary>
    static readonly (int, int, int)[] wheel = { (5, 0, 0), (0, 5, 0), (0, 0, 2), (10, 0, 0), (0, 10, 0), (0, 0, 5), (20, 0, 0), (0, 20, 0) };

    [Fact]
    public void SignIn_SpinsTheWheelAppliesTheRewardOnceADay()
    {
        string data;
        using (var game = new Game())
        {
            data = game.Data;
            // Right after the click the sign button is disabled while the wheel spins.
            string spinning = game.Do(Login + "\nclick SignPanel/btn_Sign\nshow SignPanel");
            Assert.Equal("[disabled button]", Shown(spinning, "SignPanel/btn_Sign"));
            string stopped = game.Do("wait 6.1\nshow SignPanel\nclick SignPanel/btn_Sign\nshow SignPanel\nshow NavPanel/Top");
            Assert.Equal("领取", Shown(stopped, "SignPanel/btn_Sign/Label"));
            // After the claim label appears and is clicked, the button must not be printed as
            // enabled again in the rest of the output.
            Assert.DoesNotContain("SignPanel/btn_Sign [button]\n", stopped.Substring(stopped.IndexOf("领取")));
            // The reward is what the top bar gained over the start values 0, 20 and 10; for
            // example gold 30 gives (0, 10, 0), the fifth slot.
            var reward = (Number(stopped, "NavPanel/Top/Charm/Value"), Number(stopped, "NavPanel/Top/Gold/Value") - 20,
                Number(stopped, "NavPanel/Top/Phy/Value") - 10);
            Assert.Contains(reward, wheel);
        }
        // A second start on the same data folder shows no sign button, so that day's sign-in is
        // kept in the data folder.
        using var again = new Game(data);
        Assert.Null(Shown(again.Do(Login + "\nshow SignPanel"), "SignPanel/btn_Sign"));
    }

    [Fact]
    public void Home_ChoosingAChapterShowsItsNameTipProgressCharmAndLock()
    {
        using var game = new Game();
        string shown = game.Do(Login + "\nclick NavPanel/Home/Grid/Item_2\nshow NavPanel/Home/Des/Info");
        Assert.Equal("第2章", Shown(shown, "NavPanel/Home/Des/Info/Constellation"));
        Assert.Equal("第2章 简介", Shown(shown, "NavPanel/Home/Des/Info/Des/Value"));
        // An unplayed chapter shows 0% progress, and no Play marker is printed on its enter
        // button.
        Assert.Equal("0%", Shown(shown, "NavPanel/Home/Des/Info/Progress/Value"));
        Assert.Equal("0/10", Shown(shown, "NavPanel/Home/Des/Info/Btn_Enter/Charm/Value"));
        Assert.Null(Shown(shown, "NavPanel/Home/Des/Info/Btn_Enter/Play"));
        // An empty string means the Lock object is present but has no text: the favorite stays
        // locked for a chapter not yet passed.
        Assert.Equal("", Shown(shown, "NavPanel/Home/Des/Info/Btn_Favorite/Lock"));
    }

    [Fact]
    public void Chapter_StepsChoiceAndEventLeadToThePassWithItsRewards()
    {
        using var game = new Game();
        string first = game.Do(Login + "\n" + Enter + "\nshow GamePanel/DialogPanel");
        Assert.Equal("第1章 对白1", Shown(first, "GamePanel/DialogPanel/SourceItem/Label"));
        Assert.Equal("texture bg_1", Shown(first, "GamePanel/DialogPanel/View/BG"));
        // Two Next steps lead from the first dialogue line to the three-way choice.
        string choice = game.Do(Next + "\n" + Next + "\nshow GamePanel/ChoosePanel");
        Assert.Equal("第1章 选项1", Shown(choice, "GamePanel/ChoosePanel/Btns/1/Label"));
        Assert.Equal("第1章 选项3", Shown(choice, "GamePanel/ChoosePanel/Btns/3/Label"));
        string result = game.Do("click GamePanel/ChoosePanel/Btns/1\n" + Next + "\nwait 1\nshow GamePanel/GameResultPanel");
        Assert.Equal("", Shown(result, "GamePanel/GameResultPanel/Success"));
        // Button 1 is the passing choice; it pays +20 charm and +10 gold.
        Assert.Equal("+20", Shown(result, "GamePanel/GameResultPanel/Reward/Charm/Value"));
        Assert.Equal("+10", Shown(result, "GamePanel/GameResultPanel/Reward/Gold/Value"));
        string home = game.Do("click GamePanel/GameResultPanel/Menu/btn_Quit\nshow NavPanel");
        Assert.Equal("33%", Shown(home, "NavPanel/Home/Des/Info/Progress/Value"));
        Assert.Null(Shown(home, "NavPanel/Home/Des/Info/Btn_Favorite/Lock"));
        // 20 start gold plus the 10 reward gives 30, and one pass shows the chapter at 33% with
        // its favorite unlocked.
        Assert.Equal("30", Shown(home, "NavPanel/Top/Gold/Value"));
    }

    [Fact]
    public void CoolDown_AfterAPassRunsOnTheGridAndEndsForGold()
    {
        using var game = new Game();
        string home = game.Do(Login + "\n" + Play(1) + "\nclick GamePanel/GameResultPanel/Menu/btn_Quit\nwait 2.1\nshow NavPanel/Home/Grid/Item_1");
        // After a pass the chapter's grid item shows a countdown; 09:56 to 09:58 is ten minutes
        // less the two-odd seconds waited plus the steps before.
        Assert.Matches("^09:5[6-8]$", Shown(home, "NavPanel/Home/Grid/Item_1/Time"));
        string offer = game.Do(Enter + "\nshow MsgPanel");
        // Entering during the countdown offers to end it for 5 gold.
        Assert.Equal("5", Shown(offer, "MsgPanel/Content/btn_ConfirmCast/Value"));
        string paid = game.Do("click MsgPanel/Content/btn_ConfirmCast\nwait 1.1\nshow NavPanel/Top/Gold\nshow NavPanel/Home/Grid/Item_1\n" + Enter + "\nshow GamePanel/DialogPanel/SourceItem");
        // 30 gold after the pass minus the 5 paid gives 25; the countdown is gone and the chapter
        // opens again at its first line.
        Assert.Equal("25", Shown(paid, "NavPanel/Top/Gold/Value"));
        Assert.Null(Shown(paid, "NavPanel/Home/Grid/Item_1/Time"));
        Assert.Equal("第1章 对白1", Shown(paid, "GamePanel/DialogPanel/SourceItem/Label"));
    }

    [Fact]
    public void Companion_TouchesCostStaminaRaiseIntimacyAndAreSavedOnTheWayHome()
    {
        // The account already holds chapter 1 as passed at 33%, the state the game would save
        // after one win.
        string id = Account("[{\"id\":1,\"complete\":33,\"failCount\":0,\"isPass\":true,\"gameCount\":1}]");
        using var game = new Game(null, null, "--force-login", id);
        string locked = game.Do(Login + "\nclick NavPanel/Home/Grid/Item_2\nclick NavPanel/Home/Des/Info/Btn_Favorite\nshow MsgPanel/Content/Label");
        Assert.Equal("过关后解锁", Shown(locked, "MsgPanel/Content/Label"));
        // Chapter 2 is unpassed and only gives a message; chapter 1 is passed, so its favorite
        // opens the companion panel, where touch area 2 is pressed.
        string touched = game.Do("click NavPanel/Home/Grid/Item_1\nclick NavPanel/Home/Des/Info/Btn_Favorite\nclick InteractPanel/Des/Picture/touch_2\nshow InteractPanel");
        Assert.Equal("女友1", Shown(touched, "InteractPanel/GirlInfo/Name"));
        Assert.Matches("^女友1 触摸2 台词[01]$", Shown(touched, "InteractPanel/DialogArea/Item/Label"));
        int heart = Number(touched, "InteractPanel/Heart(Clone)/Value");
        // The intimacy bar is the heart value over 100, printed with up to two decimals; for
        // example a heart of 35 gives "value 0.35".
        Assert.Equal($"value {heart / 100.0:0.##}", Shown(touched, "InteractPanel/GirlInfo/ExpProgress"));
        // The stamina bar at 0.9 matches the power of 90 checked on the server below.
        Assert.Equal("value 0.9", Shown(touched, "InteractPanel/GirlInfo/PhyProgress"));
        game.Do("click InteractPanel/Btn_Back");
        // Reading the account back from the server after pressing Back shows the touch was saved
        // when leaving the panel.
        string girlStr = Post("/Login/UserInfo/", new { ID = id }).GetProperty("data").GetProperty("girlStr").GetString();
        var girl = JsonDocument.Parse(girlStr).RootElement[0];
        Assert.Equal((heart, 90), (girl.GetProperty("intimacy").GetInt32(), girl.GetProperty("power").GetInt32()));
    }

    [Fact]
    public void Store_PropsAreBoughtForGoldAndGoldPacksAreAnsweredUnpaid()
    {
        using var game = new Game();
        string bought = game.Do(Login + "\nclick NavPanel/BottomNav/Btn_Store\nclick NavPanel/Store/PropGrid/Item_3\nshow NavPanel/Top");
        Assert.Equal("5", Shown(bought, "NavPanel/Top/Charm/Value"));
        // Prop item 3 costs 5 gold and gives 5 charm: 20 less 5 leaves 15.
        Assert.Equal("15", Shown(bought, "NavPanel/Top/Gold/Value"));
        string pack = game.Do("click NavPanel/Store/GoldGrid/Item_2\nshow TipPanel\nshow NavPanel/Top/Gold");
        Assert.Contains("未付款", Shown(pack, "TipPanel/Label"));
        Assert.Equal("15", Shown(pack, "NavPanel/Top/Gold/Value"));
        // The gold pack leaves gold at 15, and its request, logged by the game, names product
        // 1003.
        Assert.Contains("\"productID\":\"1003\"", game.Log);
    }

    [Fact]
    public void Quiz_TenQuestionsMarkedThenTheResultPaysGold()
    {
        string id = Account();
        // The account's sign-in is made on the server before the player starts.
        Post("/Login/Sign/", new { ID = id });
        var game = new Game(null, null, "--force-login", id);
        int gold = Number(game.Do(Login + "\nclick NavPanel/BottomNav/Btn_FAQ\nshow NavPanel/Top"), "NavPanel/Top/Gold/Value");
        var questions = new HashSet<string>();
        int right = 0;
        for (int i = 1; i <= 10; i++)
        {
            if (i == 6)
            {
                // Each start draws its own ten questions, so they differ within a start only.
                Assert.Equal(5, questions.Count);
                questions.Clear();
                game.Dispose();
                // The new player reopens the same data folder and account; the number check below
                // expects 6/10 here, so the quiz position outlives the restart.
                game = new Game(game.Data, null, "--force-login", id);
                game.Do(Login + "\nclick NavPanel/BottomNav/Btn_FAQ");
            }
            string question = game.Do("show NavPanel/FAQPanel/Content");
            Assert.Equal($"第  {i}/10  题", Shown(question, "NavPanel/FAQPanel/Content/Text/QuestionNumb"));
            questions.Add(Shown(question, "NavPanel/FAQPanel/Content/Text/Label"));
            // Exactly one of the three answer labels starts with the correct-answer marker;
            // Assert.Single fails on none or on two.
            int answer = Assert.Single(Enumerable.Range(0, 3), b => Shown(question, $"NavPanel/FAQPanel/Content/Btns/Btn_{b}/Label").StartsWith("正确"));
            // Before the restart the right answer is taken, so the count kept across it shows in the result.
            string pick = "NavPanel/FAQPanel/Content/Btns/Btn_" + (i < 6 ? answer : 0);
            string shown = game.Do($"click {pick}\nshow {pick}\nwait 2.1");
            // The first five are always right; after the restart button 0 is right only when it
            // carries the marker.
            bool correct = i < 6 || answer == 0;
            Assert.Equal(correct, Shown(shown, pick + "/Correct") != null);
            Assert.Equal(!correct, Shown(shown, pick + "/Wrong") != null);
            right += correct ? 1 : 0;
        }
        Assert.Equal(5, questions.Count);
        string result = game.Do("show NavPanel/FAQPanel/ResultPanel\nclick NavPanel/FAQPanel/ResultPanel/FAQResult/Btn_Close\nshow NavPanel");
        Assert.Equal($"恭喜您答对了{right}题", Shown(result, "NavPanel/FAQPanel/ResultPanel/FAQResult/LabelTitle"));
        // One gold is paid per right answer; for example five before the restart and two after
        // raise the gold read at the start by 7.
        Assert.Equal(gold + right, Number(result, "NavPanel/Top/Gold/Value"));
        // Closing the result leaves no question label printed.
        Assert.Null(Shown(result, "NavPanel/FAQPanel/Content/Text/Label"));
        game.Dispose();
    }

    [Fact]
    public void Achievements_ShowProgressAndPayTheirAwardOnce()
    {
        string id = Account("[{\"id\":1,\"complete\":33,\"failCount\":1,\"isPass\":true,\"gameCount\":2}]");
        string data;
        using (var game = new Game(null, null, "--force-login", id))
        {
            data = game.Data;
            string list = game.Do(Login + "\nclick NavPanel/BottomNav/Btn_Achv\nshow NavPanel/AchvPanel/Panel/Grid");
            // Counting the rows that print a label finds 36 achievements.
            Assert.Equal(36, Regex.Matches(list, "^NavPanel/AchvPanel/Panel/Grid/achv_\\d+/Label ", RegexOptions.Multiline).Count);
            Assert.Equal("+10", Shown(list, "NavPanel/AchvPanel/Panel/Grid/achv_0/Add"));
            Assert.Equal("1/3", Shown(list, "NavPanel/AchvPanel/Panel/Grid/achv_12/Value"));
            // 33/100 matches the complete of 33 stored in the account.
            Assert.Equal("33/100", Shown(list, "NavPanel/AchvPanel/Panel/Grid/achv_24/Value"));
            string claimed = game.Do("click NavPanel/AchvPanel/Panel/Grid/achv_0/Get\nshow NavPanel");
            Assert.Equal("", Shown(claimed, "NavPanel/AchvPanel/Panel/Grid/achv_0/Complete"));
            Assert.Null(Shown(claimed, "NavPanel/AchvPanel/Panel/Grid/achv_0/Get"));
            // Claiming achievement 0 adds its +10 to the 20 start gold.
            Assert.Equal("30", Shown(claimed, "NavPanel/Top/Gold/Value"));
        }
        using var again = new Game(data);
        string later = again.Do(Login + "\nclick NavPanel/BottomNav/Btn_Achv\nshow NavPanel/AchvPanel/Panel/Grid/achv_0");
        // After a restart on the same data folder the claim stays done and its Get button is not
        // offered again.
        Assert.Equal("", Shown(later, "NavPanel/AchvPanel/Panel/Grid/achv_0/Complete"));
        Assert.Null(Shown(later, "NavPanel/AchvPanel/Panel/Grid/achv_0/Get"));
    }

    [Fact]
    public void BallDrop_TheBallLandsInABoxAndItsPriceIsPaid()
    {
        using var game = new Game();
        string open = game.Do(Login + "\nclick NavPanel/BottomNav/Btn_Play\nshow BallPanel/Top");
        Assert.Equal("10", Shown(open, "BallPanel/Top/Num"));
        string dropped = game.Do("click BallPanel/Btn\nshow BallPanel/Top\nwait 2\nshow BallPanel/prop\nclick BallPanel/Btn_Close\nshow NavPanel/Top/Gold");
        // One drop uses one of the 10 balls.
        Assert.Equal("9", Shown(dropped, "BallPanel/Top/Num"));
        int prize = Number(dropped, "BallPanel/prop/value");
        Assert.Contains(prize, new[] { 1, 2, 3, 5 });
        // The drop costs 2 gold, and the box's prize is one of 1, 2, 3 or 5, so gold ends at 18
        // plus the prize.
        Assert.Equal((20 - 2 + prize).ToString(), Shown(dropped, "NavPanel/Top/Gold/Value"));
        Assert.Contains("AudioSource plays BambooHit", game.Log);
    }

    [Fact]
    public void Options_ShowTheDeviceAndSwitchSoundAndMusic()
    {
        using var game = new Game();
        string shown = game.Do("wait 3\nclick LoginPanel/Btn_Option\nclick OptionPanel/System/Sound/Btn_OnOff\nclick OptionPanel/System/Music/Btn_OnOff\nshow OptionPanel");
        Assert.Equal("游戏版本:1.5", Shown(shown, "OptionPanel/Info/Version"));
        Assert.Equal("用户ID:-1", Shown(shown, "OptionPanel/Info/ID"));
        // The device ID is 32 lowercase hex digits, the dash-free GUID kept in the data folder.
        Assert.Matches("^设备号:[0-9a-f]{32}$", Shown(shown, "OptionPanel/Info/DeviceID"));
        Assert.Equal("[button]", Shown(shown, "OptionPanel/System/Sound/Btn_OnOff/Off"));
        Assert.Equal("[button]", Shown(shown, "OptionPanel/System/Music/Btn_OnOff/Off"));
        // Clicking the music switch's Off turns music on again, so Off is no longer printed; the
        // privacy button prints its address on standard output.
        string musicOn = game.Do("click OptionPanel/System/Music/Btn_OnOff/Off\nshow OptionPanel/System\nclick OptionPanel/System/Btn_Privacy\nclick OptionPanel/Btn_Close");
        Assert.Null(Shown(musicOn, "OptionPanel/System/Music/Btn_OnOff/Off"));
        Assert.Contains("OpenURL http://www.privacy-host.example/Privacy-Policy/index.php", musicOn);
        // With sound off and music on, the small game's music is logged but neither answer sound
        // is.
        game.Do(Login + "\nclick NavPanel/BottomNav/Btn_FAQ\nclick NavPanel/FAQPanel/Content/Btns/Btn_0\nclick NavPanel/BottomNav/Btn_Play");
        Assert.Contains("AudioSource plays sound_smallgame", game.Log);
        Assert.DoesNotContain("AudioSource plays sound_right", game.Log);
        Assert.DoesNotContain("AudioSource plays sound_no", game.Log);
        using var restarted = new Game(game.Data);
        string options = restarted.Do("wait 3\nclick LoginPanel/Btn_Option\nshow OptionPanel/System\nclick OptionPanel/Btn_Close\n" + Login +
            "\nclick NavPanel/BottomNav/Btn_FAQ\nclick NavPanel/FAQPanel/Content/Btns/Btn_0");
        // After a restart the sound switch shows on again, and the quiz answer's sound is logged.
        Assert.Null(Shown(options, "OptionPanel/System/Sound/Btn_OnOff/Off"));
        Assert.Matches("AudioSource plays sound_(right|no)", restarted.Log);
    }

    [Fact]
    public void GiftPopUp_OffersTheStaminaPackWhenShortOfStamina()
    {
        // Prefs hold no stamina and a leave time of now, so no offline refill happens before
        // login.
        using var game = new Game(DataWith($"{{\"Chicken\":0,\"LeaveTime\":\"{DateTime.Now}\"}}"));
        string shown = "";
        // Each try enters a chapter, gets the not-enough message and confirms it, until the
        // stamina gift offer appears, within at most 40 tries.
        for (int i = 0; i < 40 && Shown(shown, "PayGiftPanel/Gift_Phy/btn_Buy") == null; i++)
        {
            shown = game.Do((i == 0 ? Login + "\n" : "") + Enter + "\nshow MsgPanel/Content/Label\nclick MsgPanel/Content/btn_Confirm\nshow PayGiftPanel");
            Assert.Equal("你的鸡腿不够", Shown(shown, "MsgPanel/Content/Label"));
        }
        // Only the stamina gift is offered, never the gold one, and closing it hides it.
        Assert.Null(Shown(shown, "PayGiftPanel/Gift_Gold/btn_Buy"));
        Assert.Null(Shown(game.Do("click PayGiftPanel/Gift_Phy/btn_Close\nshow PayGiftPanel"), "PayGiftPanel/Gift_Phy/btn_Buy"));
    }

    [Fact]
    public void Stamina_RefillsOfflineAndOverTimeAndEachPlayCostsTwo()
    {
        // 3 stamina left 12 minutes ago.
        using var game = new Game(DataWith($"{{\"Chicken\":3,\"LeaveTime\":\"{DateTime.Now.AddMinutes(-12)}\"}}"));
        string offline = game.Do(Login + "\nshow NavPanel/Top/Phy");
        // 12 minutes refill 2 whole points at one per 5 minutes, so 3 becomes 5, and the refill
        // timer is shown.
        Assert.Equal("5/10", Shown(offline, "NavPanel/Top/Phy/Value"));
        Assert.Equal("", Shown(offline, "NavPanel/Top/Phy/Time"));
        // 300 more seconds add one point: 6 of 10.
        Assert.Equal("6/10", Shown(game.Do("wait 300\nshow NavPanel/Top/Phy"), "NavPanel/Top/Phy/Value"));
        string played = game.Do(Enter + "\nclick GamePanel/DialogPanel/Menu/btn_Pause\nclick GamePanel/PausePanel/btn_Home\nshow NavPanel/Top/Phy");
        // Entering a chapter costs two, even when left at once through pause: 6 becomes 4.
        Assert.Equal("4/10", Shown(played, "NavPanel/Top/Phy/Value"));
    }

    [Fact]
    public void Saving_OnQuitKeepsLeaveTimeAndTimersAndTheServerKeepsTheChapters()
    {
        string data;
        using (var game = new Game())
        {
            data = game.Data;
            game.Do(Login + "\n" + Play(1) + "\nclick GamePanel/GameResultPanel/Menu/btn_Quit");
        }
        string prefs = File.ReadAllText(Prefs(data));
        // On quit the chapter's cooldown is saved as the 590 to 600 seconds it still had to run.
        Assert.Matches("\"PlotTimer1\":(59\\d|600)", prefs);
        Assert.Contains("\"LeaveTime\"", prefs);
        using var again = new Game(data);
        string home = again.Do(Login + "\nwait 1.1\nshow NavPanel/Home");
        // The restarted player counts down from the saved timer, still in the ninth minute.
        Assert.Matches("^09:[45]\\d$", Shown(home, "NavPanel/Home/Grid/Item_1/Time"));
        Assert.Equal("33%", Shown(home, "NavPanel/Home/Des/Info/Progress/Value"));
        Assert.Null(Shown(home, "NavPanel/Home/Des/Info/Btn_Favorite/Lock"));
    }

    [Fact]
    public void Errors_AnUnreachableServerOrAPageThatIsNotJsonOffersARetry()
    {
        // A port is taken and released at once, so the player's requests to it are refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        using var game = new Game(null, "http://127.0.0.1:" + port);
        string shown = game.Do(Login + "\nshow MsgPanel\nclick MsgPanel/Content/btn_Confirm\nwait 1\nshow MsgPanel\nshow NavPanel");
        // The network message is printed twice, once for the login and once for the retry after
        // confirming it, and the home bar never appears.
        Assert.Equal(2, shown.Split('\n').Count(l => l == "MsgPanel/Content/Label \"保持网络通畅哦！\""));
        Assert.Null(Shown(shown, "NavPanel/Top/Gold/Value"));
        // Each failed request writes one Err: line to the log.
        Assert.Equal(2, game.Log.Split('\n').Count(l => l.StartsWith("Err:")));

        var page = new HttpListener();
        page.Prefixes.Add($"http://127.0.0.1:{port}/");
        page.Start();
        // The same port now answers every request with an HTML page, so the reply cannot be read
        // as JSON.
        _ = Task.Run(async () => { for (;;) { var c = await page.GetContextAsync(); c.Response.Close("<html>Bad Gateway</html>"u8.ToArray(), false); } });
        using var answered = new Game(null, "http://127.0.0.1:" + port);
        shown = answered.Do(Login + "\nshow MsgPanel\nshow NavPanel");
        page.Stop();
        // A page that is not JSON gives the same network message as no answer at all.
        Assert.Equal("保持网络通畅哦！", Shown(shown, "MsgPanel/Content/Label"));
        Assert.Null(Shown(shown, "NavPanel/Top/Gold/Value"));
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the plan (start, settings, menus, popups, texts, helpers, ads, tweens), each run the
/// way the host runs the game: started by GameApp, driven by clicks, checked on what the game computed.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Every lookup goes through the one UIManager instance, so views opened by earlier steps of a
    /// test stay visible here.
    /// </summary>
    static UIManager UI => SingleBase<UIManager>.getInstance;

    static MainUI Main => UI.GetView<MainUI>();

    /// <summary>
    /// All non-empty texts under a node, in hierarchy order, joined by "|".
    /// </summary>
    static string TextsOf(Component node) => string.Join("|", node.GetComponentsInChildren<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.text));

    /// <summary>
    /// This matches the exact GameObject name and throws if no button has that name, so a renamed
    /// button fails here and not at the assert.
    /// </summary>
    static bool Interactable(Component view, string name) => view.GetComponentsInChildren<Button>().First(b => b.name == name).interactable;

    [Fact]
    public void Job01_StartLoadsTheTablesAndTheLevelAndShowsReady()
    {
        // A start with no saved prefs is a first run, which is why the tutorial layer shows.
        Game.Start();
        Assert.Equal(GameState.Ready, SingletonMono<GameManager>.Instance.GameState);
        Assert.Equal(1, SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.ID);
        // The first run shows only the tutorial layer.
        Assert.Equal((true, false), (Game.IsActive(Main, "Guide"), Game.IsActive(Main, "Gameing")));

        // The 1234 gold survives the restart because of keepPrefs, and the gold label shows it as
        // "1.23K", that is 1234 / 1000 with two decimals.
        Game.Player.Cost(ItemType.Gold, 1234);
        // With prefs kept, the tutorial counts as done, so the start button and the pre-start
        // picture show.
        Game.Start(keepPrefs: true, level: 3);
        Assert.Equal(3, SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.ID);
        var texts = Game.Texts<MainUI>();
        Assert.Equal(("Level 3", "1.23K"), (texts["lblLevel"], texts["lblGoldValue"]));
        Assert.Equal((false, true, true), (Game.IsActive(Main, "Guide"), Game.IsActive(Main, "btnStartGame"), Game.IsActive(Main, "picBeforestart")));
    }

    [Fact]
    public void Job02_SoundAndVibrationTogglesAreKeptAcrossStarts()
    {
        Game.Start(level: 2);
        Game.Click("btnSetting");
        Assert.Equal((true, false), (Game.IsActive(Main, "picSoundOn"), Game.IsActive(Main, "picSoundOff")));
        Game.Click("btnSound");
        Game.Click("btnVibration");
        Assert.Equal((false, true, true), (Game.IsActive(Main, "picSoundOn"), Game.IsActive(Main, "picSoundOff"), Game.IsActive(Main, "picVibrationOff")));
        // Closing plays the panel's tween back, then hides it.
        Game.Click("btnSetting");
        // The panel stays active while its tween plays back, so this steps up to 30 frames and
        // does not check at once.
        Assert.True(Game.StepUntil(() => !Game.IsActive(Main, "GroupSetting"), 30));

        Game.Start(keepPrefs: true);
        // Both toggles were saved off before the restart and are read back into SoundManager.
        Assert.Equal((false, false), (SingleBase<SoundManager>.getInstance.IsSound, SingleBase<SoundManager>.getInstance.IsVibrate));
        Game.Click("btnSetting");
        Assert.Equal((true, true), (Game.IsActive(Main, "picSoundOff"), Game.IsActive(Main, "picVibrationOff")));
        Game.Click("btnSound");
        Assert.True(SingleBase<SoundManager>.getInstance.IsSound);
    }

    [Fact]
    public void Job08_SkinsUnlockByWeightForGoldEquipAndVideoGold()
    {
        // Locked skins 2, 3, 4 with weights 3, 2, 1; seed 0 draws skin 3.
        Game.Start(level: 2);
        // 600 gold against a draw cost of 500, shown as "held/cost".
        Game.Player.Cost(ItemType.Gold, 600);
        Game.Click("btnSelectActor");
        Assert.Equal("600/500", Game.Texts<SkinUI>()["lblCost"]);
        // The seed fixes the weighted draw, so the unlocked skin is always 3.
        UnityEngine.Random.InitState(0);
        Game.Click("btnRandom");
        Assert.Equal(new[] { 3 }, Game.Module<ActorDataModule>().listData.Where(a => a.DataTemp.ID > 1 && !a.IsLock).Select(a => a.DataTemp.ID));
        Assert.Equal(100, Game.Player.GetItemCount(ItemType.Gold));
        // 600 - 500 leaves 100, and the next draw costs 1.00K, so the random button goes disabled.
        Assert.Equal("100/1.00K", Game.Texts<SkinUI>()["lblCost"]);
        Assert.False(Interactable(UI.GetView<SkinUI>(), "btnRandom"));
        Assert.Equal("New Skin", Game.Texts<PopupBoxYesUI>()["lblTitle"]);
        // The video reward pays exactly the amount the label shows.
        double add = double.Parse(Game.Texts<SkinUI>()["lblAddGold"]);
        Game.Click("btnGetGold");
        Assert.Equal(100 + add, Game.Player.GetItemCount(ItemType.Gold));
        // Equipping changes the hero's model.
        Game.Click("SkinItem3");
        Assert.Equal(3, Game.Player.CurrActor.DataTemp.ID);
        Transform hero = SingletonMono<PlayerControl>.Instance.transform;
        // Unity names an instantiated copy "<prefab>(Clone)". A single Actor child means the old
        // model was removed.
        Assert.Equal(new[] { "Actor3(Clone)" }, Enumerable.Range(0, hero.childCount).Select(i => hero.GetChild(i).name).Where(n => n.StartsWith("Actor")));
    }

    [Fact]
    public void Job09_TasksListProgressClaimAndBadge()
    {
        Game.Start(level: 2);
        // 3 kills leave "Defeat 5 guards" at 3/5, so no badge shows.
        Game.Player.SetTaskProgress(TaskType.Kills, 3);
        Assert.False(Game.IsActive(Main, "picTaskPrompt"));
        // The progress adds up: 3 + 2 reaches 5/5 and the badge appears.
        Game.Player.SetTaskProgress(TaskType.Kills, 2);
        Assert.True(Game.IsActive(Main, "picTaskPrompt"));
        Game.Click("btnTask");
        TaskUI view = UI.GetView<TaskUI>();
        Assert.Equal("Complete 3 levels|0/3|100|Complete 2 levels without a hit|0/2|150|Defeat 5 guards|5/5|100|Collect|Tasks", TextsOf(view));
        // Claiming pays that task's 100 gold and replaces it with the next task, so the list keeps
        // 3 items and none is ready to collect.
        Game.Click("btnReceive");
        Assert.Equal(100, Game.Player.GetItemCount(ItemType.Gold));
        Assert.Equal(3, view.GetComponentsInChildren<TaskItem>().Length);
        Assert.Contains("Unlock 1 skins|0/1|200|", TextsOf(view));
        Assert.DoesNotContain("Collect", TextsOf(view));
        Assert.False(Game.IsActive(Main, "picTaskPrompt"));
    }

    /// <summary>
    /// From a UTC DateTime the offset is zero, so this gives plain Unix milliseconds.
    /// </summary>
    static long Millis(DateTime utc) => new DateTimeOffset(utc).ToUnixTimeMilliseconds();

    [Fact]
    public void Job10_SignInOpensOnReadyCollectsDaysAndTipsWithoutServerTime()
    {
        Game.Start(level: 2);
        // The sign-in screen opens some frames after Ready, not in Start itself.
        Assert.True(Game.WaitUntil(() => Game.IsOpen<SignInUI>()));
        SignInUI view = UI.GetView<SignInUI>();
        // Collect stays disabled until a day is picked.
        Assert.False(Interactable(view, "btnCollect"));
        Game.Click("SignRewardItem (1)");
        Game.Click("btnCollect");
        Assert.True(Game.WaitUntil(() => Game.Player.GetItemCount(ItemType.Gold) == 100));
        Assert.Equal("You got 100 gold", Game.Texts<PopupBoxYesUI>()["lblInfo"]);
        Assert.False(Interactable(view, "btnCollect"));
        Assert.StartsWith("Day 1|100|Received|Day 2|200|Day 3", TextsOf(view));

        // A day later by the server's clock: it opens again; the video collect adds 200 gold.
        Game.Start(keepPrefs: true, level: 2, timeReply: "0=" + Millis(DateTime.UtcNow.AddDays(1)));
        Assert.True(Game.WaitUntil(() => Game.IsOpen<SignInUI>()));
        Game.Click("SignRewardItem (2)");
        Game.Click("btnVideoCollect");
        // 500 is the 100 from day 1 plus what day 2's video collect pays.
        Assert.True(Game.WaitUntil(() => Game.Player.GetItemCount(ItemType.Gold) == 500));

        // Without server time the same day shows the tip and pays nothing.
        Game.Start(keepPrefs: true, level: 2, timeStatus: 500);
        // The private flag stays true while the time request is in flight. The checks below are
        // only settled once it drops.
        var pending = typeof(GameTool).GetField("isGetServerTiming", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Assert.True(Game.WaitUntil(() => !(bool)pending.GetValue(null)));
        Assert.False(Game.IsOpen<SignInUI>());
        Game.Click("btnSign");
        Game.Click("SignRewardItem (3)");
        Game.Click("btnCollect");
        Assert.True(Game.WaitUntil(() => Game.IsOpen<PopupBoxTipUI>()));
        // With no server time the same day counts as already signed, so gold stays 500.
        Assert.Equal("Already signed in today", Game.Texts<PopupBoxTipUI>()["lblText"]);
        Assert.Equal(500, Game.Player.GetItemCount(ItemType.Gold));
    }

    [Fact]
    public void Job11_PopupBoxesQueueInTheirViewInOrder()
    {
        Game.Start();
        var got = new System.Collections.Generic.List<string>();
        PopupBoxManager.Show(new PopupBoxData { PopupBoxType = PopupBoxType.Yes, title = "A", info = "first", num = 3, btnYesText = "OK", btnYesEvent = () => got.Add("yes A") });
        PopupBoxManager.Show(new PopupBoxData { PopupBoxType = PopupBoxType.YesOrNo, title = "B", btnYesText = "Yes", btnNoText = "No", btnNoEvent = () => got.Add("no B") });
        PopupBoxManager.Show(new PopupBoxData { PopupBoxType = PopupBoxType.Yes, title = "C", btnYesEvent = () => got.Add("yes C") });
        PopupBoxManager.Show(new PopupBoxData { PopupBoxType = PopupBoxType.YesOrNo, title = "D", btnYesText = "Yes", btnNoText = "Later", btnYesEvent = () => got.Add("yes D"), btnNoEvent = () => got.Add("no D") });
        // Each box type queues in its own view, so A and B show at once while C and D wait. num 3
        // shows as "X3".
        Assert.Equal(("A|X3|first|OK", "B|Yes|No"), (TextsOf(UI.GetView<PopupBoxYesUI>()), TextsOf(UI.GetView<PopupBoxYesOrNoUI>())));
        // No on B runs B's no event, and D, the next box of that type, takes its place.
        Game.Click("btnNo");
        Assert.Equal("D|Yes|Later", TextsOf(UI.GetView<PopupBoxYesOrNoUI>()));
        // A yes-or-no box's yes closes that box.
        Game.Click("btnYes");
        Assert.Equal((false, "A"), (Game.IsOpen<PopupBoxYesOrNoUI>(), Game.Texts<PopupBoxYesUI>()["lblTitle"]));
        Game.Click("btnYes");
        Assert.Equal("C", Game.Texts<PopupBoxYesUI>()["lblTitle"]);
        Game.Click("btnYes");
        Assert.Equal(new[] { "no B", "yes D", "yes A", "yes C" }, got);
        // The popup root closes once the last box of any type is gone.
        Assert.False(Game.IsOpen<PopupBoxYesUI>() || Game.IsOpen<PopupBoxRoot>());
        // A tip closes itself after two seconds.
        PopupBoxManager.ShowTip("hello");
        Assert.Equal("hello", Game.Texts<PopupBoxTipUI>()["lblText"]);
        // 55 steps stay under the tip's two seconds and 65 pass them.
        Game.Step(55);
        Assert.True(Game.IsOpen<PopupBoxTipUI>());
        Game.Step(10);
        Assert.False(Game.IsOpen<PopupBoxTipUI>() || Game.IsOpen<PopupBoxRoot>());
    }

    [Fact]
    public void Job12_TextsFollowTheLanguage()
    {
        Game.Start(level: 2);
        Game.Click("btnSign");
        Assert.StartsWith("Day 1|100|Day 2", TextsOf(UI.GetView<SignInUI>()));
        Assert.EndsWith("Collect|Video: +200 gold|Sign In", TextsOf(UI.GetView<SignInUI>()));
        // The view is closed and reopened so its texts are built again in the new language.
        UI.Close<SignInUI>();
        LanguageManager.NowLanguage = LanguageType.Chinese;
        Game.Click("btnSign");
        Assert.StartsWith("第1天|100|第2天", TextsOf(UI.GetView<SignInUI>()));
        Assert.EndsWith("领取|看视频 +200金币|签到", TextsOf(UI.GetView<SignInUI>()));
        // NowLanguage is static, so English is restored for the tests that follow.
        LanguageManager.NowLanguage = LanguageType.English;
    }

    [Fact]
    public void Job13_HelpersColoursVectorsAndGameTimeOnServerTime()
    {
        // The string is RRGGBBAA: FF is 1, 00 is 0, 33 is 51/255 = 0.2 and 80 is 128/255.
        Assert.Equal(new Color(1, 0, 0.2f, 128 / 255f), GameTool.HexToColor("FF003380"));
        // Each part is rounded to two decimals with trailing zeros dropped, so 1.234 gives "1.23"
        // and -2 gives "-2".
        Assert.Equal("1.23,-2,0.5", new Vector3(1.234f, -2, 0.5f).Vector3ToString());
        Assert.Equal(new Vector3(1.23f, -2, 0.5f), "1.23,-2,0.5".StringToVector3());

        Game.Start();
        DateTime sent = new DateTime(2020, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        TimeServer.Reply = "0=" + Millis(sent);
        bool done = false;
        GameTool.GetServetTime((ok, t) => done = ok);
        Assert.True(Game.WaitUntil(() => done));
        // The sent moment on the device's clock, as GetTime counts the device clock without a server.
        long server = (sent.ToLocalTime().Ticks - 621355968000000000L) / 10000000;
        Assert.Equal(server, GameTool.GetTime());
        // It runs on with game time, not with the device clock.
        Game.Step(75);
        // 75 steps of game time add two whole seconds to the server time.
        Assert.Equal(server + 2, GameTool.GetTime());
    }

    [Fact]
    public void Job14_AdsAndEventsGoThroughTheActivity()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Ad and event calls are checked through what they write to the console.
        Console.SetOut(output);
        try
        {
            // A player who holds the "watch 2 videos" task (5).
            Game.Start(level: 2);
            // The saved task array holds task 5 at progress 0. The restart below loads it.
            PlayerPrefsTools.SetData("CurrTaskIDArray", "5,0;");
            Game.Start(keepPrefs: true);
            Game.Click("btnSelectActor");
            double gold = double.Parse(Game.Texts<SkinUI>()["lblAddGold"]);
            // The activity answers at the start of the next frame.
            Game.Click("btnGetGold");
            // The reward pays the label's amount and moves the video task from 0 to 1.
            Assert.Equal((gold, 1), (Game.Player.GetItemCount(ItemType.Gold), Game.Player.DicTaskID[5]));
            SDKManager.LogEvent("level", new LogEventParams("id", "2"), new LogEventParams("hit"));
            UMengSdk.GetInstance.UMLogEvent("start", "1");
        }
        finally
        {
            // Restored in finally so a failed assert does not leave Console writing to the buffer
            // for later tests.
            Console.SetOut(console);
        }
        // TrimEnd drops a trailing '\r' from Windows line endings.
        var lines = output.ToString().Split('\n').Where(l => l.StartsWith("[ad]") || l.StartsWith("[event]")).Select(l => l.TrimEnd()).ToArray();
        Assert.Equal(new[]
        {
            "[event] unityLogEvent enterskin",
            "[event] unityLogEvent SkinGetGold_Click",
            "[ad] SkinGetGold",
            "[event] unityLogEvent SkinGetGold_Complete",
            "[event] unityLogEvent level {id=2, hit=}",
            "[event] UMengLogEvent start 1",
        }, lines);
    }

    [Fact]
    public void Job15_TweensCloseWithGroup999LoadingBarOnStartAndOfflineReward()
    {
        Game.Start(level: 2);
        Game.Click("btnSign");
        Transform panel = UI.GetView<SignInUI>().transform.Find("GroupPanel");
        // The panel scales in from 0.5 over 0.2 s when shown, and back out before the view closes.
        Game.Step(2);
        Assert.InRange(panel.localScale.x, 0.6f, 0.9f);
        Game.Step(5);
        Assert.Equal(1, panel.localScale.x, 3);
        Game.Click("btnBack");
        // Back starts the reverse tween, and the view stays open until it finishes.
        Assert.True(Game.IsOpen<SignInUI>());
        Assert.True(panel.localScale.x < 1);
        Assert.True(Game.StepUntil(() => !Game.IsOpen<SignInUI>(), 8));
        // The panel ends at the tween's start scale of 0.5, ready for the next show.
        Assert.Equal(0.5f, panel.localScale.x, 3);

        // The leave time is saved on quit; an hour away pays 60 minutes of gold once, or times the
        // video multiple; under a minute shows no offline screen.
        Engine.ApplicationQuit();
        // The saved leave time is within one second of now.
        Assert.InRange(GameTool.GetTime() - PlayerPrefsTools.GetData<long>("OffLineTime", 0), 0, 1);
        // (Half a minute more: this start's clock runs on the server's time, the next on the device's.)
        PlayerPrefsTools.SetData("OffLineTime", GameTool.GetTime() - 3630);
        // loaded: false shows the loading screen first, and the main view waits for it.
        Game.Start(keepPrefs: true, timeStatus: 500, loaded: false);
        Game.Step(8);
        Assert.Equal("Loading(53%)", Game.Texts<LoadSceneUI>()["lblSlider"]);
        Assert.False(Game.IsOpen<MainUI>());
        Assert.True(Game.StepUntil(() => Game.IsOpen<OffLineUI>(), 10));
        Assert.Equal(GameState.Ready, SingletonMono<GameManager>.Instance.GameState);
        // 60 minutes away pays 600 gold, with a video multiple of 3.
        Assert.Equal("600|X3", Game.Texts<OffLineUI>()["lblOffLineValue"] + "|" + Game.Texts<OffLineUI>()["lblMultiple"]);
        Game.Click("btnCollect");
        Assert.Equal((false, 600d), (Game.IsOpen<OffLineUI>(), Game.Player.GetItemCount(ItemType.Gold)));
        // This start already runs on the device clock, so exactly 3600 seconds gives an hour.
        PlayerPrefsTools.SetData("OffLineTime", GameTool.GetTime() - 3600);
        Game.Start(keepPrefs: true, timeStatus: 500);
        Game.Click("btnVideo");
        // 600 from before plus 600 × 3 from the video gives 2400.
        Assert.Equal(600 + 600 * 3, Game.Player.GetItemCount(ItemType.Gold));
        // 59 seconds is under a minute, so no offline screen opens.
        PlayerPrefsTools.SetData("OffLineTime", GameTool.GetTime() - 59);
        Game.Start(keepPrefs: true, timeStatus: 500);
        Assert.False(Game.IsOpen<OffLineUI>());
        // A loading screen left open when done calls back once.
        int done = 0;
        LoadSceneUI load = UI.Open<LoadSceneUI>();
        load.Init(1, () => done++, true);
        load.SetProgress(1);
        Game.Step(40);
        // Stepping 40 frames past the full bar still runs the callback only once.
        Assert.Equal((1, "Loading(100%)"), (done, Game.Texts<LoadSceneUI>()["lblSlider"]));
    }
}

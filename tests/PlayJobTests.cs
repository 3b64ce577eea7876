using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay jobs of the plan (play, guards, win and loss, keys and boxes, tutorial, effects), each run
/// the way the host runs the game: level 2 by taps on screen points of its floor, the rest by clicks.
/// </summary>
public class PlayJobTests
{
    static LevelItem Level => SingletonMono<MapControl>.Instance.CurrLevelItem;

    static PlayerControl Hero => SingletonMono<PlayerControl>.Instance;

    static GameState State => SingletonMono<GameManager>.Instance.GameState;

    /// <summary>
    /// A tap on the screen point where the main camera sees that world point.
    /// </summary>
    static void TapWorld(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Game.Tap(screen.x, screen.y);
    }

    /// <summary>
    /// Level 2 (two guards, a key level) started with the start button; no server time, so no sign-in.
    /// </summary>
    static void Play(int keys = 0)
    {
        Game.Start(level: 2, timeStatus: 500);
        Game.Player.Cost(ItemType.Key, keys);
        Game.Click("btnStartGame");
        Assert.Equal(GameState.Gameing, State);
    }

    /// <summary>
    /// Taps each guard in turn (the hero chases a tapped guard) until the level ends.
    /// </summary>
    static void KillAll()
    {
        while (State == GameState.Gameing)
        {
            EnemyBase guard = Level.listEnemy[0];
            TapWorld(guard.transform.position + Vector3.up * 0.75f);
            Assert.True(Game.StepUntil(() => guard.IsDie));
        }
    }

    [Fact]
    public void Job03_TapWalksTheAStarPathAndStrikesAGuard()
    {
        Play();
        EnemyBase guard = Level.listEnemy[0];
        // The cell 4 ahead of the first guard, beyond the wall across the hero's way.
        TapWorld(guard.transform.position + new Vector3(0, 0, 4));
        Assert.Equal(ActorState.Move, Hero.ActorState);
        Assert.True(Hero.AgentLine.gameObject.activeSelf && Hero.AgentLine.positionCount >= 2);
        Assert.Equal(new Vector3(-3.5f, 0.3f, 4.5f), Hero.EndArrow.position);
        Game.Step(30);
        Assert.Equal(Hero.transform.position.x, Camera.main.transform.position.x, 3);
        float maxX = 0;
        Assert.True(Game.StepUntil(() => (maxX = Math.Max(maxX, Hero.transform.position.x)) > 0 && Hero.ActorState == ActorState.Idle));
        Assert.Equal(new Vector3(-3.5f, 0.3f, 4.5f), Hero.transform.position);
        // Round the wall's end (x 1); then a tap on the guard chases and strikes it.
        Assert.InRange(maxX, 1, 2);
        TapWorld(guard.transform.position + Vector3.up * 0.75f);
        Assert.True(Game.StepUntil(() => guard.IsDie));
        Assert.Equal(("1/2", 10.0, 1), (Game.Texts<MainUI>()["lblEnemyTotal"], Level.RewardGold, Game.Player.DicTaskID[3]));
        // The camera stops at the level's left edge.
        Assert.True(Camera.main.transform.position.x > Hero.transform.position.x + 1);
    }

    [Fact]
    public void Job04_AGuardSeesChasesAndHitsTheHeroUntilTheRestartPopup()
    {
        Play();
        EnemyBase first = Level.listEnemy[0];
        TapWorld(first.transform.position + Vector3.up * 0.75f);
        Assert.True(Game.StepUntil(() => first.IsDie));
        TapWorld(new Vector3(-3.5f, 0.3f, 4.5f));
        EnemyBase guard = Level.listEnemy[0];
        bool spotted = false;
        Assert.True(Game.StepUntil(() => (spotted |= guard.EnemyState == EnemyState.Search) && Game.Player.HP < 100, 1800));
        // One hit: 20 damage, a redder tint, knocked back a unit away from the guard.
        Assert.Equal(80, Game.Player.HP);
        Assert.Equal(0.84f, Hero.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "assassin1").color.g, 3);
        Assert.True(Game.StepUntil(() => !Hero.transform.position.Equals(new Vector3(-3.5f, 0.3f, 4.5f))));
        Game.Step(5);
        Assert.Equal(1, Vector3.Distance(Hero.transform.position, new Vector3(-3.5f, 0.3f, 4.5f)), 2);
        Assert.True(Vector3.Distance(Hero.transform.position, guard.transform.position) > 1);

        Assert.True(Game.StepUntil(() => Game.IsOpen<ReStartUI>()));
        Assert.Equal(0, Game.Player.HP);
        Game.Click("btnVideo");
        Assert.Equal((false, 100, GameState.Gameing), (Game.IsOpen<ReStartUI>(), Game.Player.HP, State));
        // Dead again; the count down ends the level after five seconds: Ready on the same level.
        Assert.True(Game.StepUntil(() => Game.IsOpen<ReStartUI>()));
        Game.Step(140);
        Assert.Equal(GameState.Gameing, State);
        Assert.True(Game.StepUntil(() => State == GameState.Ready, 20));
        Assert.Equal((2, 2), (Level.DataTemp.DataTemp.ID, Level.listEnemy.Count));
        Assert.Equal("Level 2", Game.Texts<MainUI>()["lblLevel"]);
        Game.Click("btnStartGame");
        SingleBase<UIManager>.getInstance.Open<ReStartUI>();
        // The state event tells of the end, and of the Ready it goes on to, once each.
        var states = new System.Collections.Generic.List<GameState>();
        EventManager.Add("OnGameStateChange", s => states.Add((GameState)s));
        Game.Click("btnQuit");
        Assert.True(Game.StepUntil(() => State == GameState.Ready, 20));
        Assert.Equal(new[] { GameState.Ready, GameState.End }, states.OrderBy(s => s));
    }

    [Fact]
    public void AHeroKnockedBackAsTheGameEndsWalksAgainAndToTheCellItLastReached()
    {
        Play();
        Vector3 cell = new Vector3(0.5f, 0.3f, -5.5f);
        // Hit while walking, and the game lost before the knock-back is over.
        TapWorld(cell + new Vector3(0, 0, -1));
        Game.Step(3);
        Hero.OnHit(Level.listEnemy[0], 0);
        SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
        Game.Click("btnStartGame");
        TapWorld(cell);
        Assert.True(Game.StepUntil(() => Hero.transform.position == cell, 90));
        // The next game starts the hero at its birth point; the same cell is walked to again.
        SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
        Game.Click("btnStartGame");
        TapWorld(cell);
        Assert.True(Game.StepUntil(() => Hero.transform.position == cell, 90));
    }

    [Fact]
    public void Job05_TheLastGuardDownShowsTheResultThenReadyOnTheNextLevel()
    {
        Play();
        KillAll();
        Assert.Equal((GameState.End, 3), (State, Game.Player.CurrLevel));
        Game.Step(25);
        Assert.False(Game.IsOpen<GameResultUI>());
        Assert.True(Game.StepUntil(() => Game.IsOpen<GameResultUI>(), 10));
        var texts = Game.Texts<GameResultUI>();
        Assert.Equal(("Level 2", "+20"), (texts["lblLevel"], texts["lblGold"]));
        Game.Click("btnCollect");
        Assert.Equal((20.0, GameState.Ready, 3), (Game.Player.GetItemCount(ItemType.Gold), State, Level.DataTemp.DataTemp.ID));
        Assert.Equal("Level 3", Game.Texts<MainUI>()["lblLevel"]);
        Assert.Equal((1, 0), (Game.Player.DicTaskID[1], Game.Player.DicTaskID[2] - 1));
    }

    [Fact]
    public void Job06_AKeyOnTheFloorMakesThreeAndTheBoxesComeBeforeTheResult()
    {
        Play(keys: 2);
        Transform key = Keys().Single().transform;
        TapWorld(key.position);
        Assert.True(Game.StepUntil(() => Game.Player.GetItemCount(ItemType.Key) == 3));
        Assert.False(key.gameObject.activeInHierarchy);
        Assert.True(Game.IsActive(UIManagerView(), "Key3"));
        KillAll();
        Assert.True(Game.StepUntil(() => Game.IsOpen<BoxRewardUI>(), 60));
        Assert.False(Game.IsOpen<GameResultUI>());
        for (int i = 0; i < 3; i++)
        {
            Game.Click("picBg");
        }
        Game.Click("lblNoThanks");
        double gold = Game.Player.GetItemCount(ItemType.Gold);
        Assert.True(gold > 0);
        // The box screen pays and hands over to the result screen; its video multiplies the level's gold.
        Assert.True(Game.IsOpen<GameResultUI>());
        Assert.Equal(0, Game.Player.GetItemCount(ItemType.Key));
        // The next box screen draws from the next row of the box table.
        Assert.Equal(1, Game.Module<BoxRewardDataModule>().BoxRewardIndex);
        string picture = SingleBase<UIManager>.getInstance.GetView<GameResultUI>().GetComponentsInChildren<UnityEngine.UI.Image>().Single(i => i.name == "PicDouble").sprite.name;
        int multiple = new[] { 2, 3, 5, 7 }[picture[picture.Length - 1] - '4'];
        Game.Click("btnVideo");
        Assert.Equal(gold + 20 * multiple, Game.Player.GetItemCount(ItemType.Gold));
        // The key of this level is taken: none on the next start of it.
        PlayerPrefsTools.SetData("CurrLevel", 2);
        Game.Start(keepPrefs: true, timeStatus: 500);
        Game.Click("btnStartGame");
        Assert.Empty(Keys());
    }

    [Fact]
    public void Job07_TheTutorialLightWalksTheGuidePathAndEndsTheTutorialForGood()
    {
        Game.Start();
        MainUI main = UIManagerView();
        Assert.True(Game.StepUntil(() => Game.IsActive(main, "btnLight"), 30));
        Transform guide = Level.PlayerBirthPoint.Find("GuidePlayer");
        for (int step = 0; step < 3; step++)
        {
            Game.Click("btnLight");
            Assert.False(Game.IsActive(main, "btnLight"));
            if (step == 1) Assert.True(guide.GetComponent<GuidePlayerControl>().AgentLine.positionCount > 2);
            Assert.True(Game.StepUntil(() => SingletonMono<GameManager>.Instance.GuideIndex == step + 1));
            Assert.Equal(Level.listPlayerPath[step].GetPosition(), guide.position.GetPosition());
            // The first guard falls at the first stop, the second at the last.
            Assert.Equal((step < 0, step < 2), (Level.GuideEnemyArray[0].gameObject.activeSelf, Level.GuideEnemyArray[1].gameObject.activeSelf));
        }
        Assert.Equal((GameState.End, false, 2), (State, SingletonMono<GameManager>.Instance.IsNewUserGuide, Game.Player.CurrLevel));
        // Put back at the stop before and sent to the stop it had reached, the guide walks there again.
        guide.position = Level.listPlayerPath[1];
        bool back = false;
        guide.GetComponent<GuidePlayerControl>().Move(Level.listPlayerPath[2], () => back = true);
        Game.Step();
        Assert.False(back);
        Assert.True(Game.StepUntil(() => back));
        Assert.Equal(Level.listPlayerPath[2].GetPosition(), guide.position.GetPosition());
        Assert.True(Game.StepUntil(() => Game.IsOpen<GameResultUI>(), 40));
        Assert.Equal("+20", Game.Texts<GameResultUI>()["lblGold"]);
        Game.Click("btnCollect");
        Assert.Equal((GameState.Ready, 2), (State, Level.DataTemp.DataTemp.ID));
        Game.Start(keepPrefs: true, timeStatus: 500);
        Assert.Equal((false, true, 2), (Game.IsActive(UIManagerView(), "Guide"), Game.IsActive(UIManagerView(), "btnStartGame"), Level.DataTemp.DataTemp.ID));
    }

    [Fact]
    public void Job16_ConeMeshCoinsAndSelfDisablingEffects()
    {
        // The start button grows while pressed (its EventTrigger runs ButtonPress).
        Game.Start(level: 2, timeStatus: 500);
        Transform press = UIManagerView().transform.Find("Gameing/btnStartGame");
        press.GetComponent<UnityEngine.EventSystems.EventTrigger>().Execute(UnityEngine.EventSystems.EventTriggerType.PointerDown);
        Game.Step(10);
        Assert.Equal(1.2f, press.localScale.x, 3);

        Play();
        // Each guard's cone: 60 degrees of vision in 60 segments, 4 units long where no wall cuts it.
        SectorDetect cone = Engine.RootObjects.Select(g => g.GetComponent<SectorDetect>()).First(c => c != null && c.gameObject.activeSelf);
        Game.Step();
        Assert.Contains(Engine.RootObjects.Select(g => g.GetComponent<SectorDetect>()).Where(c => c != null && c.gameObject.activeSelf), c => c.GetComponent<MeshFilter>().sharedMesh.vertices.Skip(1).Min(v => v.magnitude) < 3.9f);
        Vector3[] vertices = cone.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(61, vertices.Length);
        Assert.Equal(Vector3.zero, vertices[0]);
        Assert.Equal(4, vertices.Skip(1).Max(v => v.magnitude), 3);
        Assert.InRange(Vector3.Angle(vertices[1], vertices[60]), 58, 60);

        TapWorld(Level.listEnemy[0].transform.position + Vector3.up * 0.75f);
        Assert.True(Game.StepUntil(() => Level.listEnemy.Count == 1));
        // Five coins fly from the guard to the gold counter and go back to the pool.
        GoldAnimation[] coins = UIManagerView().GetComponentsInChildren<GoldAnimation>();
        Assert.Equal(5, coins.Length);
        GameObject effect = Engine.RootObjects.Single(g => g.name.StartsWith("EnemyDie_01") && g.activeSelf);
        Game.Step(20);
        Assert.True(effect.activeSelf);
        Game.Step(15);
        Assert.False(effect.activeSelf);
        Assert.True(Game.StepUntil(() => coins.All(c => !c.gameObject.activeSelf), 150));
        Vector3 counter = UIManagerView().transform.Find("Gameing/GroupGold").position;
        Assert.All(coins, c => Assert.Equal(counter, c.transform.position));
    }

    static MainUI UIManagerView() => SingleBase<UIManager>.getInstance.GetView<MainUI>();

    static System.Collections.Generic.IEnumerable<GameObject> Keys() => Engine.RootObjects.Where(g => g.activeInHierarchy && g.CompareTag("Key"));
}

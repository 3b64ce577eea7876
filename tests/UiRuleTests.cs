/*
 * Most tests call Game.Start for a fresh game, then reach views through the UIManager singleton
 * and check the player's gold and keys after driving them. Layering tests compare canvas sorting
 * orders relative to MainUI's, not fixed numbers. Box tests call BoxRewardUI.RandomBoxReward
 * directly, and the weight test rewrites the reward pool in place before drawing again. The event
 * test needs no game, since it only uses the static EventManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// View layering and closing, the box screen's draw and keys, the event bus and the ad result routing.
/// </summary>
public class UiRuleTests
{
    static UIManager UI => SingleBase<UIManager>.getInstance;

    static int Order<T>() where T : UIBase => UI.GetView<T>().Canvas.sortingOrder;

    [Fact]
    public void ViewsOpen50AboveTheTopViewAndTheTopViewKeepsItsOrder()
    {
        Game.Start();
        int main = Order<MainUI>();
        UI.Open<SkinUI>();
        UI.Open<TaskUI>();
        // With MainUI at 0, SkinUI gets 50 and TaskUI, opened above it, gets 100.
        Assert.Equal((main + 50, main + 100), (Order<SkinUI>(), Order<TaskUI>()));
        // Reopening the top view leaves it at 100, but reopening SkinUI lifts it above TaskUI to
        // 150.
        UI.Open<TaskUI>();
        Assert.Equal(main + 100, Order<TaskUI>());
        UI.Open<SkinUI>();
        Assert.Equal(main + 150, Order<SkinUI>());
        // The popup layer is always on top; a tip opens above it.
        PopupBoxManager.ShowTip("tip");
        // The tip sits 50 above the popup root's fixed 9999, at 10049.
        Assert.Equal((9999, 9999 + 50), (Order<PopupBoxRoot>(), Order<PopupBoxTipUI>()));
    }

    [Fact]
    public void CloseAllHidesEveryViewButTheMainOne()
    {
        Game.Start();
        UI.Open<SkinUI>();
        UI.Open<TaskUI>();
        UI.OnCloseAll();
        Assert.Equal(new[] { "MainUI" }, Game.OpenViews().Select(v => v.GetType().Name));
    }

    [Fact]
    public void BoxRewardsArePaidOnceEvenWhenAllViewsCloseLater()
    {
        Game.Start();
        UI.Open<BoxRewardUI>();
        for (int i = 0; i < 3; i++)
        {
            Game.Click("picBg");
        }
        Game.Click("lblNoThanks");
        double gold = Game.Player.GetItemCount(ItemType.Gold);
        Assert.True(gold > 0);
        // Closing every view after the payout must not pay the drawn rewards a second time.
        UI.OnCloseAll();
        Assert.Equal(gold, Game.Player.GetItemCount(ItemType.Gold));
    }

    [Fact]
    public void BoxDrawHitsTheEntryWhoseWeightRangeHoldsTheRoll()
    {
        Game.Start();
        BoxRewardUI view = UI.Open<BoxRewardUI>();
        var pool = Game.Module<BoxRewardDataModule>().GetItemData.listRewardTemp;
        BoxRewardDataTemp last = pool[pool.Count - 1];
        // Both draws use seed 1, so the weights are the only thing that changes between them.
        UnityEngine.Random.InitState(1);
        Assert.NotSame(last, view.RandomBoxReward());
        // The same roll, with every other entry parsed again at weight 0, hits the last one.
        for (int i = 0; i < pool.Count - 1; i++)
        {
            string info = pool[i].DataTemp.RewardInfo;
            // Keeps the ID and every field before the last comma of RewardInfo, and swaps only
            // that last field for 0.
            pool[i] = new BoxRewardDataTemp(new LocalModels.Bean.BoxReward_Temp { ID = pool[i].DataTemp.ID, RewardInfo = info.Substring(0, info.LastIndexOf(',')) + ",0" });
        }
        UI.Open<BoxRewardUI>();
        UnityEngine.Random.InitState(1);
        Assert.Same(last, view.RandomBoxReward());
    }

    [Fact]
    public void ThreeKeysOpenThreeDistinctBoxesAndTwoVideosRefillThem()
    {
        Game.Start();
        BoxRewardUI view = UI.Open<BoxRewardUI>();
        var drawn = new List<BoxRewardDataTemp>();
        for (int round = 0; round < 3; round++)
        {
            // Game.Start hands out three keys, and each video in the loop refills them to three.
            Assert.Equal(3, view.KeyNum);
            for (int i = 0; i < 3; i++)
            {
                drawn.Add(view.RandomBoxReward());
            }
            // With no keys left, a fourth draw returns null instead of a reward.
            Assert.Null(view.RandomBoxReward());
            Assert.Equal(0, view.KeyNum);
            bool video = Game.IsActive(view, "btnVideo");
            // Rounds 0 and 1 offer a video and the no-thanks label; only round 2 offers the close
            // button.
            Assert.Equal((round < 2, round < 2, round == 2), (video, Game.IsActive(view, "lblNoThanks"), Game.IsActive(view, "btnClose")));
            if (video)
            {
                Game.Click("btnVideo");
            }
        }
        // Nine draws over three rounds never repeat an entry.
        Assert.Equal(9, drawn.Distinct().Count());
        Game.Click("btnClose");
        Assert.Equal(0, Game.Player.GetItemCount(ItemType.Key));
        // Entries with ID 9 add no gold, so only the other drawn entries' Num values sum to the
        // gold total.
        Assert.Equal(drawn.Where(e => e.DataTemp.ID != 9).Sum(e => e.Num), Game.Player.GetItemCount(ItemType.Gold));
        Assert.Equal(2, Game.Module<ActorDataModule>().GetNoLockDataArray().Count);
    }

    [Fact]
    public void LeftoverKeysAreKeptWhenTheBoxScreenCloses()
    {
        Game.Start();
        BoxRewardUI view = UI.Open<BoxRewardUI>();
        view.RandomBoxReward();
        UI.Close<BoxRewardUI>();
        // One draw spends one of the three keys; the other two stay with the player.
        Assert.Equal(2, Game.Player.GetItemCount(ItemType.Key));
    }

    [Fact]
    public void EventHandlersRunOncePerAddUntilRemoved()
    {
        var got = new List<object>();
        EventManager.GameEvent handler = d => got.Add(d);
        EventManager.Call("TestEvent", 0);
        EventManager.Add("TestEvent", handler);
        EventManager.Add("TestEvent", handler);
        // Two adds of the same handler run it twice, so 1 is recorded twice.
        EventManager.Call("TestEvent", 1);
        EventManager.Remove("TestEvent", handler);
        EventManager.Call("TestEvent", 2);
        // The first remove drops one copy, which is why 2 is recorded once; this remove drops the
        // last, and the third remove of an absent handler changes nothing.
        EventManager.Remove("TestEvent", handler);
        EventManager.Call("TestEvent", 3);
        EventManager.Remove("TestEvent", handler);
        Assert.Equal(new object[] { 1, 1, 2 }, got);
    }

    [Theory]
    [InlineData("|0", 1)]
    [InlineData("", 1)]
    [InlineData("|1", 0)]
    public void AdResultPaysOnlyOnSuccess(string result, int paid)
    {
        Game.Start();
        int rewards = 0;
        SDKManager.ShowVideo(ADTrigger.SkinGetGold, () => rewards++);
        // The callback string is the trigger name followed by its result: "|0" or nothing pays,
        // "|1" does not.
        LorbetraSdkUtil.GetInstance().OnAdCallback(ADTrigger.SkinGetGold + result);
        Assert.Equal(paid, rewards);
        // A callback for another position does not run the SkinGetGold reward again.
        LorbetraSdkUtil.GetInstance().OnAdCallback("OtherPosition|0");
        Assert.Equal(paid, rewards);
    }
}

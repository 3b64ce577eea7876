using System;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The table parsers, the player's stats and tasks and the sign-in rewards, on the shipped tables.
/// </summary>
public class DataRuleTests
{
    [Theory]
    [InlineData(1, "")]
    public void LevelEnemiesParseAsTypeAndCount(int level, string expected)
    {
        Game.Start();
        var enemies = Game.Module<LevelDataModule>().GetData(level).DicEnemy;
        Assert.Equal(expected, string.Join(" ", enemies.Select(e => e.Key + ":" + e.Value)));
    }

    // Actor 2: Hp +20%; 3: damage +50%, speed +10%; 4: distance +20%, interval -20%; read the same on a device
    // whose decimal separator is a comma.
    [Theory]
    [InlineData(1, 100, 10, 1.5f, 0.5f, 4f)]
    [InlineData(2, 120, 10, 1.5f, 0.5f, 4f)]
    [InlineData(3, 100, 15, 1.5f, 0.5f, 4.4f)]
    [InlineData(4, 100, 10, 1.8f, 0.4f, 4f)]
    public void EquippedSkinBonusesSetThePlayerStats(int actor, int hp, int damage, float distance, float interval, float speed)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Game.Start();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Game.Player.OnSkinUnLock(actor);
        Game.Player.OnSkinEquip(actor);
        Assert.Equal(actor, Game.Player.CurrActor.DataTemp.ID);
        Assert.Equal(hp, Game.Player.MaxHp);
        Assert.Equal(damage, Game.Player.AttackDamage);
        Assert.Equal(distance, Game.Player.AttackDistance, 4);
        Assert.Equal(interval, Game.Player.AttackInterval, 4);
        Assert.Equal(speed, Game.Player.MoveSpeed, 4);
    }

    [Fact]
    public void ALockedSkinIsNotEquippedAndTheEquippedOneIsKept()
    {
        Game.Start();
        Game.Player.OnSkinEquip(2);
        Assert.Equal(1, Game.Player.CurrActor.DataTemp.ID);
        Game.Player.OnSkinUnLock(3);
        Game.Player.OnSkinEquip(3);
        Game.Start(keepPrefs: true);
        Assert.Equal(3, Game.Player.CurrActor.DataTemp.ID);
        Assert.Equal(new[] { 3 }, Game.Module<ActorDataModule>().listData.Where(a => a.IsEquip).Select(a => a.DataTemp.ID));
        Assert.Equal(new[] { 2, 4 }, Game.Module<ActorDataModule>().GetNoLockDataArray().Select(a => a.DataTemp.ID));
    }

    [Theory]
    [InlineData(1, 100, 30)]
    public void BoxGoldEntriesParseAsTypeIdNumWeight(int id, int num, int weight)
    {
        Game.Start();
        BoxRewardDataTemp entry = Game.Module<BoxRewardDataModule>().GetTempData(id);
        Assert.Equal(ItemType.Gold, entry.GetRewardType(out int itemId));
        Assert.Equal((0, num, weight), (itemId, entry.Num, entry.Weight));
    }

    [Fact]
    public void BoxSkinEntryPicksALockedPoolSkinOnceThenFallsBackTo1000Gold()
    {
        Game.Start();
        BoxRewardDataTemp entry = Game.Module<BoxRewardDataModule>().GetTempData(9);
        Assert.Equal(ItemType.Skin, entry.GetRewardType(out int skin));
        Assert.Contains(skin, new[] { 2, 3, 4 });
        Assert.Equal(ItemType.Skin, entry.GetRewardType(out int again));
        Assert.Equal(skin, again);
        Game.Player.OnSkinUnLock(skin);
        Assert.Equal(ItemType.Gold, entry.GetRewardType(out _));
        Assert.Equal(1000, entry.Num);
    }

    [Fact]
    public void TasksProgressByTypeCompleteAtTotalAndAreReplacedWhenClaimed()
    {
        Game.Start();
        PlayerInfo player = Game.Player;
        TaskDataModule tasks = Game.Module<TaskDataModule>();
        Assert.Equal(new[] { 1, 2, 3 }, player.DicTaskID.Keys);
        player.SetTaskProgress(TaskType.LevelNum, 2);
        for (int i = 0; i < 6; i++)
        {
            player.SetTaskProgress(TaskType.Kills, 1);
        }
        // Kills5 stops counting once complete.
        Assert.Equal((2, 0, 5), (player.DicTaskID[1], player.DicTaskID[2], player.DicTaskID[3]));
        Assert.Equal(TaskState.Wait, tasks.GetData(1).TaskState);
        Assert.Equal(TaskState.Complete, tasks.GetData(3).TaskState);

        player.OnReceivedTaskReward(1);
        Assert.Equal(0, player.GetItemCount(ItemType.Gold));
        player.OnReceivedTaskReward(3);
        Assert.Equal(100, player.GetItemCount(ItemType.Gold));
        Assert.Equal(TaskState.Received, tasks.GetData(3).TaskState);
        Assert.Equal(new[] { 1, 2, 4 }, player.DicTaskID.Keys.OrderBy(k => k));
        player.OnReceivedTaskReward(3);
        Assert.Equal(100, player.GetItemCount(ItemType.Gold));

        Game.Start(keepPrefs: true);
        Assert.Equal("1:2 2:0 4:0", string.Join(" ", Game.Player.DicTaskID.OrderBy(t => t.Key).Select(t => t.Key + ":" + t.Value)));
        Assert.Equal(TaskState.Received, Game.Module<TaskDataModule>().GetData(3).TaskState);
    }

    [Fact]
    public void SignInPaysGoldOrTheSkinAndAnOwnedSkinPays1000Gold()
    {
        Game.Start();
        SignInDataModule signIn = Game.Module<SignInDataModule>();
        DateTime day = new DateTime(2026, 3, 5);
        signIn.GetData(1).OnCollect(day, false);
        signIn.GetData(2).OnCollect(day.AddDays(1), false);
        Assert.Equal(100 + 200, Game.Player.GetItemCount(ItemType.Gold));
        signIn.GetData(3).OnCollect(day.AddDays(2), false);
        Assert.True(Game.Module<ActorDataModule>().GetData(3).IsLock);
        signIn.GetData(4).OnCollect(day.AddDays(3), false);
        Assert.False(Game.Module<ActorDataModule>().GetData(3).IsLock);
        // A skin already owned pays 1000 gold in its place.
        Game.Player.SendReward(ItemType.Skin, 3, true);
        Assert.Equal(100 + 200 + 300 + 1000, Game.Player.GetItemCount(ItemType.Gold));
        // A skin is not an item count.
        Assert.Equal(0, Game.Player.GetItemCount(ItemType.Skin));
    }
}

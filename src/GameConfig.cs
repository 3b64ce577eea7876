using System.Collections.Generic;

/// <summary>
/// Fixed game settings.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// How many daily tasks the player holds at once.
    /// </summary>
    public const int NormalTaskTotal = 3;

    /// <summary>
    /// Gold cost of a random skin unlock, keyed by the number of skins still locked.
    /// </summary>
    public static Dictionary<int, int> DicRandomSkinCost = new Dictionary<int, int>()
    {
        { 0, 2000 }, { 1, 2000 }, { 2, 1000 }, { 3, 500 }
    };

    /// <summary>
    /// Random.Range bounds (max exclusive) of the skin screen's video gold, paid times 50.
    /// </summary>
    public static int[] SkinVdieoGetGold = { 2, 6 };

    public static bool IsInsertVideoOpen = true;

    /// <summary>
    /// Games played before interstitial videos show.
    /// </summary>
    public static int InsertOpenNum = 3;

    /// <summary>
    /// Offline gold paid for each whole minute away.
    /// </summary>
    public static int OffLineGoldPerMinute = 10;

    /// <summary>
    /// The offline screen's video collect pays this many times the gold.
    /// </summary>
    public static int OffLineVideoMultiple = 3;
}

/// <summary>
/// Reward kinds of the sign-in and box tables (0 gold, 1 skin).
/// </summary>
public enum RewardType
{
    Gold,
    Skin
}

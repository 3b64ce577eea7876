/// <summary>
/// Ad positions; the name is the position key sent to the activity.
/// </summary>
public enum ADTrigger
{
    InsertVideo,
    SignIn,
    SkinGetGold,
    keyOpen,
    ReStartGame,
    Task,
    GameResult,
    OffLine
}

/// <summary>
/// Daily task kinds, numbered as the Task table's Type.
/// </summary>
public enum TaskType
{
    LevelNum,
    PerfectLevel,
    Kills,
    SkinNum,
    VideoNum
}

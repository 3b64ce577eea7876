/// <summary>
/// DebugTools.Log kinds.
/// </summary>
public enum DebugType
{
    Normal,
    Error,
    Warning,
    Exception
}

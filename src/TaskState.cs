/// <summary>
/// Saved as int; Wait (0) is a task not yet finished, which counts progress.
/// </summary>
public enum TaskState
{
    Wait,
    InProgress = Wait,
    Complete,
    Received
}

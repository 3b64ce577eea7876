/// <summary>
/// What the hero is doing: standing or walking its path.
/// </summary>
public enum ActorState
{
    Idle,
    Move
}

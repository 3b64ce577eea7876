public enum ActorState
{
    Idle,
    Move
}

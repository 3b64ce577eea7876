public enum RandomBehaviro
{
    Idle,
    Rotation
}

/// <summary>
/// What a trigger box tells a guard who walks into it: stand idle for a while or turn by its angle.
/// </summary>
public enum RandomBehaviro
{
    Idle,
    Rotation
}

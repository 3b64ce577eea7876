/// <summary>
/// Sounds played through SoundManager.
/// </summary>
public enum SoundName
{
    Click,
    KillEnemy,
    Die,
    Exclamatory,
    EnemyAttack
}

public enum EnemyState
{
    None,
    Normal,
    Vigilance,
    Search
}

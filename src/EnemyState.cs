/// <summary>
/// A guard's alert level: it sets the cone's colour, the markers and the move speed.
/// </summary>
public enum EnemyState
{
    None,
    Normal,
    Vigilance,
    Search
}

/// <summary>
/// Enemy kinds; Enemy_Item.Type - 1.
/// </summary>
public enum EnemyType
{
    Monogred,
    Shield,
    Gold
}

/// <summary>
/// Skin stat bonuses, numbered as the Actor table's AttributeAddition pairs.
/// </summary>
public enum AttributeAddition
{
    AttackDamage,
    AttackDistance,
    AttackInterval,
    Hp,
    MoveSpeed
}

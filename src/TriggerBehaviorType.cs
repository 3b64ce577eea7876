/// <summary>
/// Where an enemy task takes its parameters from.
/// </summary>
public enum TriggerBehaviorType
{
    Normal,
    Random,
    TriggerBox
}

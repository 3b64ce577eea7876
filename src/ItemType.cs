/// <summary>
/// Player items, saved by name; tables give the number (0 Gold ... 4 Key, 5 Skin).
/// </summary>
public enum ItemType
{
    Gold,
    Diamond,
    Exp,
    GameTotal,
    Key,
    Skin
}

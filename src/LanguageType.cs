/// <summary>
/// Languages, numbered as the Language_Config table's EnumIndex.
/// </summary>
public enum LanguageType
{
    English,
    Chinese
}

/// <summary>
/// The language the texts are shown in.
/// </summary>
public static class LanguageManager
{
    public static LanguageType NowLanguage = LanguageType.English;
}

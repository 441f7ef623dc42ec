/// <summary>
/// The language the game's texts are shown in.
/// </summary>
public static class LanguageSetting
{
    public static void SetLanguage(string language)
    {
        Localization.language = language;
    }
}

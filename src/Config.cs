/// <summary>
/// Client build settings. CLIENT_VERSION is sent with every server call and compared with the
/// server's version, so it must stay in the form System.Version parses.
/// </summary>
public static class Config
{
    public const string CLIENT_VERSION = "1.0.0";
}

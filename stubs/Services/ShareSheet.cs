// Stand-in for the device's share sheet: keeps the file and text it was handed.
public static class ShareSheet
{
    public static string LastFilePath, LastText;

    public static void Share(string filePath, string text, string subject)
    {
        LastFilePath = filePath;
        LastText = text;
    }

    public static void Reset()
    {
        LastFilePath = LastText = null;
    }
}

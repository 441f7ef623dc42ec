// Stand-in for the device's share sheet: keeps what it was handed (file, text, subject).
public static class ShareSheet
{
    public static string LastFilePath, LastText, LastSubject;

    public static void Share(string filePath, string text, string subject)
    {
        LastFilePath = filePath;
        LastText = text;
        LastSubject = subject;
    }

    public static void Reset()
    {
        LastFilePath = LastText = LastSubject = null;
    }
}

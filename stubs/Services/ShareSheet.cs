// Stand-in for the device's share sheet: keeps what it was handed (file, text, subject) and counts the shares.
public static class ShareSheet
{
    public static string LastFilePath, LastText, LastSubject;
    public static int ShareCount;

    public static void Share(string filePath, string text, string subject)
    {
        LastFilePath = filePath;
        LastText = text;
        LastSubject = subject;
        ShareCount++;
    }

    public static void Reset()
    {
        LastFilePath = LastText = LastSubject = null;
        ShareCount = 0;
    }
}

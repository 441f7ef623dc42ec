using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// GZip data, as the server keeps compressed replays, back to UTF-8 text.
/// </summary>
public static class GZipCompressor
{
    public static string Decompress(byte[] bytes)
    {
        using (GZipStream gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}

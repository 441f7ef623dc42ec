using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saved player data: each key is a file under Application.persistentDataPath holding its value as
/// JSON, written at once. Loads give the type's default, or an empty collection, for a key that
/// was never saved.
/// </summary>
public static class Utility
{
    #region Saved data

    static string GetPath(string key)
    {
        return Path.Combine(Application.persistentDataPath, key);
    }

    static void Write(string key, object value)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(key), JsonSerializer.Serialize(value));
    }

    public static bool isValueStored(string key)
    {
        return File.Exists(GetPath(key));
    }

    public static void saveValue<T>(string key, T value)
    {
        Write(key, value);
    }

    public static T loadValue<T>(string key)
    {
        if (!isValueStored(key))
            return default(T);

        return JsonSerializer.Deserialize<T>(File.ReadAllText(GetPath(key)));
    }

    public static void saveList<T>(string key, List<T> list)
    {
        Write(key, list);
    }

    public static List<T> loadList<T>(string key)
    {
        List<T> list = loadValue<List<T>>(key);
        return list ?? new List<T>();
    }

    public static void saveDictionary<K, V>(string key, Dictionary<K, V> dictionary)
    {
        Write(key, dictionary);
    }

    public static Dictionary<K, V> loadDictionary<K, V>(string key)
    {
        Dictionary<K, V> dictionary = loadValue<Dictionary<K, V>>(key);
        return dictionary ?? new Dictionary<K, V>();
    }

    public static void resetSavedData(string key)
    {
        if (isValueStored(key))
            File.Delete(GetPath(key));
    }

    #endregion

    #region Device

    /// <summary>
    /// The image file as a texture, or null while there is no file or it is not yet a whole PNG.
    /// </summary>
    public static Texture2D LoadTexture(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
            return null;

        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(File.ReadAllBytes(path)))
            return null;

        return texture;
    }

    /// <summary>
    /// True on a screen of 19.5:9 or taller (either orientation), which needs the taller bottom bar.
    /// </summary>
    public static bool IsIPhoneXDevice()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);

        // 1125x2436 is 2.165, a little under 19.5 / 9 = 2.167.
        return longSide / shortSide >= 19.5f / 9f - 0.01f;
    }

    #endregion
}

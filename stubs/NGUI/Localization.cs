// Stand-in for NGUI's Localization: texts by key and language, read on first use from Resources/Localization (CSV "KEY,<language>,...");
// the chosen language is kept in the persistent-data folder and read back on first use, as NGUI keeps it in the player's preferences.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] languages;
    static Dictionary<string, string[]> table;
    static int current;

    public static string[] knownLanguages
    {
        get { Load(); return languages; }
    }

    public static string language
    {
        get { Load(); return current < languages.Length ? languages[current] : null; }
        set
        {
            Load();
            int i = System.Array.IndexOf(languages, value);
            if (i < 0) return;
            current = i;
            File.WriteAllText(SavedLanguagePath, value);
        }
    }

    public static string Get(string key)
    {
        return Get(key, true);
    }

    public static string Get(string key, bool warnIfMissing)
    {
        Load();
        string[] row;
        if (key != null && table.TryGetValue(key, out row) && current + 1 < row.Length) return row[current + 1];
        if (warnIfMissing) Debug.LogWarning("Localization key not found: '" + key + "' for language " + language);
        return key;
    }

    // Stand-in only (tests): forget the loaded table and the chosen language.
    public static void Reload()
    {
        languages = null;
        table = null;
        current = 0;
    }

    static string SavedLanguagePath
    {
        get { return Path.Combine(Application.persistentDataPath, "Language"); }
    }

    static void Load()
    {
        if (table != null) return;
        table = new Dictionary<string, string[]>();
        languages = new string[0];
        current = 0;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: Resources/Localization not found");
            return;
        }
        List<string[]> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        string[] header = rows[0];
        languages = new string[header.Length - 1];
        System.Array.Copy(header, 1, languages, 0, languages.Length);
        for (int i = 1; i < rows.Count; i++)
        {
            if (rows[i][0].Length > 0) table[rows[i][0]] = rows[i];
        }
        if (File.Exists(SavedLanguagePath)) current = System.Math.Max(0, System.Array.IndexOf(languages, File.ReadAllText(SavedLanguagePath)));
    }

    // Rows of fields; quoted fields may hold commas, doubled quotes and line breaks; empty lines are skipped.
    static List<string[]> ParseCsv(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false, any = false;
        int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else quoted = false;
                continue;
            }
            if (c == '"')
            {
                quoted = true;
                any = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Clear();
                any = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (any || field.Length > 0)
                {
                    fields.Add(field.ToString());
                    rows.Add(fields.ToArray());
                }
                fields.Clear();
                field.Clear();
                any = false;
            }
            else field.Append(c);
        }
        return rows;
    }
}

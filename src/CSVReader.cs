using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a CSV under Resources into objects: the header row names the fields, and each data row
/// becomes one T with those fields set, converted to their types. An empty cell keeps the
/// field's default; a bool cell is TRUE/FALSE.
/// </summary>
public static class CSVReader
{
    const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static List<T> Read<T>(string resourcePath) where T : new()
    {
        List<T> list = new List<T>();

        TextAsset data = Resources.Load<TextAsset>(resourcePath);
        if (data == null)
        {
            Debug.LogError("CSVReader::Read() -> no resource " + resourcePath);
            return list;
        }

        string[] lines = data.text.Replace("\r", string.Empty).Split('\n');
        string[] header = lines[0].Split(',');

        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i].Trim()))
                continue;

            string[] values = lines[i].Split(',');
            T item = new T();

            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                string value = values[j].Trim();
                if (value.Length == 0)
                    continue;

                SetMember(item, header[j].Trim(), value);
            }

            list.Add(item);
        }

        return list;
    }

    static void SetMember(object item, string name, string value)
    {
        FieldInfo field = item.GetType().GetField(name, MEMBER_FLAGS);
        if (field != null)
        {
            field.SetValue(item, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}

// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json): JSON text to and from dictionaries, lists and plain values, through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Dictionary<string, object>, List<object>, string, long (integers), double, bool or null; null for bad or empty text.
        public static object Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Convert(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) w.WriteNullValue();
            else if (value is string s) w.WriteStringValue(s);
            else if (value is bool b) w.WriteBooleanValue(b);
            else if (value is char c) w.WriteStringValue(c.ToString());
            else if (value is Enum) w.WriteNumberValue(System.Convert.ToInt64(value));
            else if (value is float f) WriteReal(w, f.ToString("R", CultureInfo.InvariantCulture), f);
            else if (value is double d) WriteReal(w, d.ToString("R", CultureInfo.InvariantCulture), d);
            else if (value is decimal m) w.WriteNumberValue(m);
            else if (value is ulong ul) w.WriteNumberValue(ul);
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                w.WriteNumberValue(System.Convert.ToInt64(value));
            else if (value is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IEnumerable items)
            {
                w.WriteStartArray();
                foreach (object item in items) Write(w, item);
                w.WriteEndArray();
            }
            else w.WriteStringValue(value.ToString());
        }

        // JSON has no NaN or infinity: those are written as strings.
        static void WriteReal(Utf8JsonWriter w, string text, double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(text);
            else w.WriteRawValue(text);
        }
    }
}

// Stand-in for the RenlavioJSON reader: JSON text into an object's public fields, through System.Text.Json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenlavioJSON
{
    public static class Json
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = false,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };

        public static T Deserialize<T>(string text)
        {
            return JsonSerializer.Deserialize<T>(text, Options);
        }
    }
}

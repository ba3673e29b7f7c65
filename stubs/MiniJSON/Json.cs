// Stand-in for MiniJSON (the single-file JSON parser): hands on to System.Text.Json and gives its types:
// objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long, other numbers as double.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
  public static class Json {
    /// <summary>Null for text that is no JSON.</summary>
    public static object Deserialize(string json) {
      if (json == null) return null;
      try {
        using (JsonDocument document = JsonDocument.Parse(json)) return ToObject(document.RootElement);
      } catch (JsonException) {
        return null;
      }
    }

    internal static object ToObject(JsonElement element) {
      switch (element.ValueKind) {
        case JsonValueKind.Object:
          Dictionary<string, object> dictionary = new Dictionary<string, object>();
          foreach (JsonProperty property in element.EnumerateObject()) dictionary[property.Name] = ToObject(property.Value);
          return dictionary;
        case JsonValueKind.Array:
          List<object> list = new List<object>();
          foreach (JsonElement item in element.EnumerateArray()) list.Add(ToObject(item));
          return list;
        case JsonValueKind.String: return element.GetString();
        case JsonValueKind.Number:
          long whole;
          if (element.TryGetInt64(out whole)) return whole;
          return element.GetDouble();
        case JsonValueKind.True: return true;
        case JsonValueKind.False: return false;
        default: return null;
      }
    }
  }
}

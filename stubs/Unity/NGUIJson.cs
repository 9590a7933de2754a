// Stand-in for NGUIJson: JSON to Hashtable, ArrayList, double, string, bool and null and back, on System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class NGUIJson
{
    /// <summary>Null for empty or broken text.</summary>
    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        try
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return Decode(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Decode(item));
                return list;
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object json)
    {
        using MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Encode(writer, json);
        return System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }

    static void Encode(Utf8JsonWriter w, object value)
    {
        switch (value)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case IDictionary table:
                w.WriteStartObject();
                foreach (DictionaryEntry entry in table) { w.WritePropertyName(entry.Key.ToString()); Encode(w, entry.Value); }
                w.WriteEndObject();
                break;
            case IList list:
                w.WriteStartArray();
                foreach (object item in list) Encode(w, item);
                w.WriteEndArray();
                break;
            case IConvertible number when number.GetTypeCode() != TypeCode.Char:
                w.WriteNumberValue(number.ToDouble(CultureInfo.InvariantCulture));
                break;
            default: w.WriteStringValue(value.ToString()); break;
        }
    }
}

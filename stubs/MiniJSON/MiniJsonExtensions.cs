// Stands in for the MiniJSON extensions (Hashtable flavour) that the puzzles use: objects come back as
// Hashtable, arrays as ArrayList, numbers as double; toJson writes them back. System.Text.Json does the work.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class MiniJsonExtensions
{
    // null when the text is not a JSON object
    public static Hashtable hashtableFromJson(this string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return FromElement(doc.RootElement) as Hashtable;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string toJson(this Hashtable obj)
    {
        var sb = new StringBuilder();
        Write(sb, obj);
        return sb.ToString();
    }

    static object FromElement(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = FromElement(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(FromElement(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    static void Write(StringBuilder sb, object value)
    {
        switch (value)
        {
            case null: sb.Append("null"); break;
            case string s: sb.Append(JsonSerializer.Serialize(s)); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case IDictionary dict:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
                break;
            case IEnumerable items:
                sb.Append('[');
                bool firstItem = true;
                foreach (object item in items)
                {
                    if (!firstItem) sb.Append(',');
                    firstItem = false;
                    Write(sb, item);
                }
                sb.Append(']');
                break;
            case IFormattable number: sb.Append(number.ToString(null, CultureInfo.InvariantCulture)); break;
            default: sb.Append(JsonSerializer.Serialize(value.ToString())); break;
        }
    }
}

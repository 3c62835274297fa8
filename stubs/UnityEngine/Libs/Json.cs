// Stand-in of two JSON helpers: MiniJSON (MiniJSON.Json: Deserialize to Dictionary<string, object>, List<object>,
// long, double, string, bool, null; Serialize of dictionaries, lists, strings, numbers, bool, null) and Procurios
// (Procurios.Public.JSON.JsonDecode to Hashtable, ArrayList, double, string, bool). Parsing is System.Text.Json's
// (JsonDocument), mapped to those types; text that is not JSON gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => LibJson.Parse(json, false);

        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            LibJson.Write(sb, obj);
            return sb.ToString();
        }
    }
}

namespace Procurios.Public
{
    public class JSON
    {
        public static object JsonDecode(string json) => LibJson.Parse(json, true);
    }
}

internal static class LibJson
{
    static readonly JsonDocumentOptions Lenient = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    internal static object Parse(string json, bool hashtables)
    {
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            using JsonDocument doc = JsonDocument.Parse(json, Lenient);
            return Map(doc.RootElement, hashtables);
        }
        catch (JsonException) { return null; }
    }

    static object Map(JsonElement e, bool h)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                IDictionary d = h ? new Hashtable() : new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Map(p.Value, h);
                return d;
            case JsonValueKind.Array:
                IList l = h ? new ArrayList() : new List<object>();
                foreach (JsonElement x in e.EnumerateArray()) l.Add(Map(x, h));
                return l;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return !h && e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    internal static void Write(StringBuilder sb, object v)
    {
        switch (v)
        {
            case null: sb.Append("null"); break;
            case string s: Quote(sb, s); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case char c: Quote(sb, c.ToString()); break;
            case IDictionary d:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Quote(sb, e.Key.ToString());
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
                break;
            case IList l:
                sb.Append('[');
                for (int i = 0; i < l.Count; i++) { if (i > 0) sb.Append(','); Write(sb, l[i]); }
                sb.Append(']');
                break;
            case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); break;
            case double x: sb.Append(x.ToString("R", CultureInfo.InvariantCulture)); break;
            case sbyte or byte or short or ushort or int or uint or long or ulong or decimal:
                sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            default: Quote(sb, v.ToString()); break;
        }
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}

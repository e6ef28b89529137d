// Stand-in replacement for LitJson (no registry here serves it), built on System.Text.Json; written from the callers and the documented API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        // Parses JSON text into a JsonData tree. A JSON null (at any level) becomes a C# null, as in LitJson.
        public static JsonData ToObject(string json)
        {
            if (json == null) throw new ArgumentNullException(nameof(json));
            using JsonDocument doc = JsonDocument.Parse(json);
            return JsonData.From(doc.RootElement);
        }
    }

    public class JsonData
    {
        private enum JsonType { None, Object, Array, String, Int, Double, Boolean }

        private JsonType type;
        private List<JsonData> list;
        private OrderedDictionary<string, JsonData> dict;
        private string str;
        private long integer;
        private double dbl;
        private bool boolean;

        public JsonData() { }
        private JsonData(string value) { type = JsonType.String; str = value; }
        private JsonData(long value) { type = JsonType.Int; integer = value; }
        private JsonData(double value) { type = JsonType.Double; dbl = value; }
        private JsonData(bool value) { type = JsonType.Boolean; boolean = value; }

        internal static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                case JsonValueKind.Number:
                    // LitJson keeps integers that fit in an int as Int and larger ones as Long;
                    // this stub has no Long type and stores every integer as a long Int.
                    if (e.TryGetInt64(out long l)) return new JsonData(l);
                    return new JsonData(e.GetDouble());
                case JsonValueKind.Array:
                    var a = new JsonData { type = JsonType.Array, list = new List<JsonData>() };
                    foreach (JsonElement item in e.EnumerateArray()) a.list.Add(From(item));
                    return a;
                case JsonValueKind.Object:
                    var o = new JsonData { type = JsonType.Object, dict = new OrderedDictionary<string, JsonData>() };
                    foreach (JsonProperty p in e.EnumerateObject()) o.dict[p.Name] = From(p.Value);  // duplicate key: last wins
                    return o;
                default: throw new NotSupportedException("Unexpected JSON value kind " + e.ValueKind);
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (type != JsonType.Array) throw new InvalidOperationException("JsonData is not an array (it is " + type + ")");
                return list[index];   // out of range: ArgumentOutOfRangeException
            }
        }

        public JsonData this[string key]
        {
            get
            {
                if (type != JsonType.Object) throw new InvalidOperationException("JsonData is not an object (it is " + type + ")");
                if (key == null) throw new ArgumentNullException(nameof(key));
                return dict[key];     // missing key: KeyNotFoundException
            }
        }

        public int Count => type switch
        {
            JsonType.Array => list.Count,
            JsonType.Object => dict.Count,
            _ => throw new InvalidOperationException("JsonData is not an array or object (it is " + type + ")")
        };

        // Appends to an array; a fresh JsonData() becomes an array on its first Add. Returns the new index.
        public int Add(object value)
        {
            if (type == JsonType.None) { type = JsonType.Array; list = new List<JsonData>(); }
            if (type != JsonType.Array) throw new InvalidOperationException("Add needs an array (it is " + type + ")");
            // Values other than JsonData throw here, unlike LitJson, whose Add wraps a string,
            // number or bool in a new JsonData.
            if (value != null && value is not JsonData) throw new NotSupportedException("Only JsonData values can be added, not a " + value.GetType());
            list.Add((JsonData)value);
            return list.Count - 1;
        }

        public double ValueAsDouble() => type switch
        {
            JsonType.Int => integer,
            JsonType.Double => dbl,
            _ => throw new InvalidOperationException("JsonData is not a number (it is " + type + ")")
        };

        // Scalars: the plain value (strings without quotes, numbers in invariant culture, booleans True/False).
        // Arrays/objects: their compact JSON.
        public override string ToString() => type switch
        {
            JsonType.String => str,
            JsonType.Int => integer.ToString(CultureInfo.InvariantCulture),
            JsonType.Double => dbl.ToString(CultureInfo.InvariantCulture),
            JsonType.Boolean => boolean.ToString(),
            JsonType.None => string.Empty,
            _ => ToJson()
        };

        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Compact JSON of this node.
        public string ToJson()
        {
            if (type == JsonType.None) throw new InvalidOperationException("JsonData has no value yet");
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, WriterOptions)) Write(w, this);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        private static void Write(Utf8JsonWriter w, JsonData d)
        {
            if (d == null) { w.WriteNullValue(); return; }
            switch (d.type)
            {
                case JsonType.String: w.WriteStringValue(d.str); break;
                case JsonType.Int: w.WriteNumberValue(d.integer); break;
                case JsonType.Double: w.WriteNumberValue(d.dbl); break;
                case JsonType.Boolean: w.WriteBooleanValue(d.boolean); break;
                case JsonType.Array:
                    w.WriteStartArray();
                    foreach (JsonData item in d.list) Write(w, item);
                    w.WriteEndArray();
                    break;
                case JsonType.Object:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> p in d.dict) { w.WritePropertyName(p.Key); Write(w, p.Value); }
                    w.WriteEndObject();
                    break;
                default: throw new InvalidOperationException("JsonData has no value yet");
            }
        }
    }
}

// Stand-in for LitJson's JsonData: a parsed JSON value, read by key, by index, Count, Contains and ToString as the project does.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private readonly Dictionary<string, JsonData> obj;
        private readonly List<JsonData> arr;
        private readonly string text;   // a string's value, a number's JSON text, or "True"/"False"

        private JsonData(Dictionary<string, JsonData> o, List<JsonData> a, string t) { obj = o; arr = a; text = t; }

        // A JSON null becomes a null JsonData, as in LitJson.
        internal static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, JsonData>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = From(p.Value);
                    return new JsonData(d, null, null);
                case JsonValueKind.Array:
                    var l = new List<JsonData>();
                    foreach (JsonElement item in e.EnumerateArray()) l.Add(From(item));
                    return new JsonData(null, l, null);
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return new JsonData(null, null, e.GetString());
                case JsonValueKind.True: return new JsonData(null, null, bool.TrueString);
                case JsonValueKind.False: return new JsonData(null, null, bool.FalseString);
                // Numbers keep their JSON text here, so 1.50 prints as "1.50". LitJson parses a
                // number to int, long or double and prints that value (1.5).
                default: return new JsonData(null, null, e.GetRawText());
            }
        }

        // A missing key throws KeyNotFoundException, as LitJson's dictionary does.
        public JsonData this[string key]
        {
            get
            {
                if (obj == null) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                return obj[key];
            }
        }

        public JsonData this[int index]
        {
            // Only arrays take an index in this stub. LitJson also indexes an object's properties
            // in their order.
            get
            {
                if (arr == null) throw new InvalidOperationException("Instance of JsonData is not a list");
                return arr[index];
            }
        }

        public int Count
        {
            get
            {
                if (arr != null) return arr.Count;
                if (obj != null) return obj.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public bool Contains(string key)
        {
            if (obj == null) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            return obj.ContainsKey(key);
        }

        public override string ToString()
        {
            if (obj != null) return "JsonData object";
            if (arr != null) return "JsonData array";
            return text;
        }
    }
}

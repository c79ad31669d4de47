// Replacement for the SimpleJSON library, written from the scripts' calls; System.Text.Json reads and writes the JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return JSONNode.FromElement(doc.RootElement);
        }
    }

    // A JSON value. A key or index that is not there reads as a node equal to null: "", 0 or [].
    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[string key] => new JSONMissing();
        public virtual string Value => string.Empty;

        public int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
        public virtual JSONArray AsArray => this as JSONArray;

        public virtual IEnumerator<JSONNode> GetEnumerator() { yield break; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal abstract void Write(Utf8JsonWriter writer);

        public override string ToString()
        {
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
                Write(writer);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static implicit operator string(JSONNode node) => node == null ? null : node.Value;

        // A missing key counts as null, as the scripts test it with == null.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONMissing;
            bool bNull = ReferenceEquals(b, null) || b is JSONMissing;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();

        internal static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Add(p.Name, FromElement(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(FromElement(item));
                    return arr;
                case JsonValueKind.String: return new JSONData(e.GetString());
                case JsonValueKind.Number: return new JSONData(e.GetRawText(), JSONData.Kind.Number);
                case JsonValueKind.True: return new JSONData("true", JSONData.Kind.Bool);
                case JsonValueKind.False: return new JSONData("false", JSONData.Kind.Bool);
                default: return new JSONMissing();
            }
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public JSONNode this[int index] => index >= 0 && index < items.Count ? items[index] : new JSONMissing();
        public int Count => items.Count;

        public void Add(JSONNode item) { items.Add(item); }

        public override IEnumerator<JSONNode> GetEnumerator() => items.GetEnumerator();

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in items) Write(writer, item);
            writer.WriteEndArray();
        }

        internal static void Write(Utf8JsonWriter writer, JSONNode node)
        {
            if (ReferenceEquals(node, null)) writer.WriteNullValue();
            else node.Write(writer);
        }
    }

    public class JSONClass : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key] =>
            key != null && items.TryGetValue(key, out JSONNode v) ? v : new JSONMissing();

        public void Add(string key, JSONNode item) { items[key] = item; }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> pair in items)
            {
                writer.WritePropertyName(pair.Key);
                JSONArray.Write(writer, pair.Value);
            }
            writer.WriteEndObject();
        }
    }

    // A string, number or true/false, held as its text.
    public class JSONData : JSONNode
    {
        internal enum Kind { String, Number, Bool }

        readonly string data;
        readonly Kind kind;

        public JSONData(string value) { data = value; kind = Kind.String; }
        public JSONData(int value) { data = value.ToString(CultureInfo.InvariantCulture); kind = Kind.Number; }
        internal JSONData(string text, Kind kind) { data = text; this.kind = kind; }

        public override string Value => data;

        internal override void Write(Utf8JsonWriter writer)
        {
            if (kind == Kind.String || data == null) writer.WriteStringValue(data);
            else if (kind == Kind.Bool) writer.WriteBooleanValue(data == "true");
            else if (double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && double.IsFinite(d))
                writer.WriteRawValue(data);
            else writer.WriteStringValue(data);
        }
    }

    // What a missing key or index (or a JSON null) reads as.
    internal sealed class JSONMissing : JSONNode
    {
        /// <summary>
        /// A missing key or index gives a fresh array that is not attached to anything here, so
        /// items added to it never reach the parent node; SimpleJSON's lazy node stores the new
        /// array under the missing key.
        /// </summary>
        public override JSONArray AsArray => new JSONArray();

        internal override void Write(Utf8JsonWriter writer) { writer.WriteNullValue(); }
    }
}

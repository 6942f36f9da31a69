// Stand-in for the SimpleJson library (namespace SimpleJson): SerializeObject and DeserializeObject
// handing on to System.Text.Json. As in SimpleJson, an object reads as a JsonObject, an array as a
// JsonArray, a whole number as a long, another number as a double, and strings, booleans and null
// as themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        /// <summary>
        /// SimpleJson throws SerializationException for a string it cannot parse and returns null
        /// for a null string. Here JsonDocument.Parse throws its own exceptions instead, and it
        /// throws for null as well.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Read(doc.RootElement);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Read(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(Read(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    // In SimpleJson, an integer outside the long range makes the whole parse fail.
                    // Here TryGetInt64 fails and the number falls through to a double, so
                    // 9223372036854775808 reads as about 9.22e18.
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long whole)) return whole;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string SerializeObject(object json)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(writer, json);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    return;
                case string s:
                    w.WriteStringValue(s);
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case char c:
                    w.WriteStringValue(c.ToString());
                    return;
                case Enum e:
                    w.WriteNumberValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                    return;
                case float f:
                    w.WriteNumberValue(f);
                    return;
                case double d:
                    w.WriteNumberValue(d);
                    return;
                case decimal m:
                    w.WriteNumberValue(m);
                    return;
                case ulong ul:
                    w.WriteNumberValue(ul);
                    return;
                case IConvertible n when n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Int64:
                    w.WriteNumberValue(n.ToInt64(CultureInfo.InvariantCulture));
                    return;
                case IDictionary<string, object> dict:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in dict)
                    {
                        w.WritePropertyName(pair.Key);
                        Write(w, pair.Value);
                    }
                    w.WriteEndObject();
                    return;
                case IDictionary other:
                    w.WriteStartObject();
                    foreach (DictionaryEntry pair in other)
                    {
                        w.WritePropertyName(Convert.ToString(pair.Key, CultureInfo.InvariantCulture));
                        Write(w, pair.Value);
                    }
                    w.WriteEndObject();
                    return;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list) Write(w, item);
                    w.WriteEndArray();
                    return;
                default:
                    JsonSerializer.Serialize(w, value, value.GetType(), new JsonSerializerOptions { IncludeFields = true });
                    return;
            }
        }
    }

    public class JsonObject : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _members = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return _members[key]; }
            set { _members[key] = value; }
        }

        public ICollection<string> Keys { get { return _members.Keys; } }

        public ICollection<object> Values { get { return _members.Values; } }

        public int Count { get { return _members.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add(string key, object value) { _members.Add(key, value); }

        public void Add(KeyValuePair<string, object> item) { _members.Add(item.Key, item.Value); }

        public bool ContainsKey(string key) { return _members.ContainsKey(key); }

        public bool Contains(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)_members).Contains(item); }

        public bool Remove(string key) { return _members.Remove(key); }

        public bool Remove(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)_members).Remove(item); }

        public bool TryGetValue(string key, out object value) { return _members.TryGetValue(key, out value); }

        public void Clear() { _members.Clear(); }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { ((ICollection<KeyValuePair<string, object>>)_members).CopyTo(array, arrayIndex); }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return _members.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _members.GetEnumerator(); }

        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }
}

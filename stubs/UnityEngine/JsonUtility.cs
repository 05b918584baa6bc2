// Stand-in for the Unity engine: JSON of an object's serialized fields (public or [SerializeField]), by Unity's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// GetFields does not return private fields declared on base classes, so a base class's
        /// private [SerializeField] field is skipped here, though Unity serializes it. This stub
        /// also writes nested classes that lack [Serializable], which Unity leaves out.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType(), prettyPrint, 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v, Type type, bool pretty, int depth)
        {
            string nl = pretty ? "\n" + new string(' ', 4 * (depth + 1)) : "", end = pretty ? "\n" + new string(' ', 4 * depth) : "";
            if (type == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)v ?? "")); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type.IsPrimitive || type == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            // An Object passed at the top level also comes out as only an instanceID here. Unity's
            // ToJson writes the serialized fields of a MonoBehaviour or ScriptableObject given to
            // it.
            if (typeof(Object).IsAssignableFrom(type)) { sb.Append("{\"instanceID\":").Append(v is Object o && o != null ? o.GetInstanceID() : 0).Append('}'); return; }
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                sb.Append('[');
                int i = 0;
                foreach (var item in (IEnumerable)v ?? new object[0]) { if (i++ > 0) sb.Append(','); sb.Append(nl); Write(sb, item, element, pretty, depth + 1); }
                sb.Append(i > 0 ? end : "").Append(']');
                return;
            }
            v = v ?? Activator.CreateInstance(type, true);
            sb.Append('{');
            int n = 0;
            foreach (var f in Fields(type))
            {
                if (n++ > 0) sb.Append(',');
                sb.Append(nl).Append(JsonSerializer.Serialize(f.Name)).Append(pretty ? ": " : ":");
                Write(sb, f.GetValue(v), f.FieldType, pretty, depth + 1);
            }
            sb.Append(n > 0 ? end : "").Append('}');
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement, type, null);
        }

        static object Read(JsonElement e, Type type, object into)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(e.ValueKind == JsonValueKind.Number ? e.GetDouble() : e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : 0d, type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, element, null)).ToList() : new List<object>();
                if (type.IsArray) { var a = Array.CreateInstance(element, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = into ?? Activator.CreateInstance(type, true);
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (var f in Fields(type))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(obj, Read(p, f.FieldType, null));
            return obj;
        }
    }
}

// Stand-in of the Unity engine: JsonUtility over public and [SerializeField] fields (System.Text.Json reads and writes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type is built here, including UnityEngine.Object subclasses, which Unity's
            // FromJson refuses with an exception.
            object target = Activator.CreateInstance(type, true);
            Read(JsonDocument.Parse(json).RootElement, target);
            return target;
        }

        /// <summary>
        /// Unlike Unity, this stub ignores [Serializable] on nested types and includes readonly
        /// fields, both of which Unity's serializer skips.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField))));
            return list;
        }

        static void Read(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Value(v, f.FieldType, f.GetValue(target)));
        }

        static object Value(JsonElement v, Type type, object current)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum) return Enum.ToObject(type, v.ValueKind == JsonValueKind.Number ? v.GetInt64() : 0);
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (v.ValueKind != JsonValueKind.Number) return current ?? Activator.CreateInstance(type);
                return v.TryGetInt64(out long whole) ? Convert.ChangeType(whole, type, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => Value(x, item, null)).ToList() : new List<object>();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(item, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object x in items) list.Add(x);
                return list;
            }
            if (v.ValueKind != JsonValueKind.Object || typeof(Object).IsAssignableFrom(type)) return current;
            object nested = current ?? Activator.CreateInstance(type, true);
            Read(v, nested);
            return nested;
        }

    }
}

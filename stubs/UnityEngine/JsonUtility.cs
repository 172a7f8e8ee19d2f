// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here): maps public and [SerializeField] fields through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        private static readonly JsonSerializerOptions mCompact = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private static readonly JsonSerializerOptions mPretty = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            WriteIndented = true,
            IndentSize = 4,
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        /// <summary>
        /// Writes the serialized fields in declaration order. As in Unity, a null string is
        /// written as "" and a null array or list as [].
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return toNode(obj, obj.GetType()).ToJsonString(prettyPrint ? mPretty : mCompact);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var obj = Activator.CreateInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// Assigns only the fields the JSON names; every other field keeps its value. Malformed
        /// JSON throws.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException("objectToOverwrite");
            }
            using (var document = JsonDocument.Parse(json))
            {
                overwrite(document.RootElement, objectToOverwrite);
            }
        }

        private static IEnumerable<FieldInfo> serializedFields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var own = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || isSerializeField(f)));
                fields.InsertRange(0, own);
            }
            return fields;
        }

        // Matched by name so the attribute's owner can declare it in its own file.
        private static bool isSerializeField(FieldInfo field)
        {
            return field.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
        }

        private static void overwrite(JsonElement element, object target)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            foreach (var field in serializedFields(target.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(field.Name, out value))
                {
                    field.SetValue(target, fromElement(value, field.FieldType, field.GetValue(target)));
                }
            }
        }

        private static object fromElement(JsonElement element, Type type, object existing)
        {
            if (type == typeof(string))
            {
                return element.ValueKind == JsonValueKind.Null ? null : element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                return JsonSerializer.Deserialize(element.GetRawText(), type, mCompact);
            }
            if (element.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsArray)
            {
                var itemType = type.GetElementType();
                var items = element.EnumerateArray().Select(e => fromElement(e, itemType, null)).ToArray();
                var array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in element.EnumerateArray())
                {
                    list.Add(fromElement(e, itemType, null));
                }
                return list;
            }
            // Nested classes and structs are read here, and written by toNode, whether or not
            // their type carries [Serializable]. Unity skips fields whose custom type lacks that
            // attribute.
            var obj = existing ?? Activator.CreateInstance(type);
            overwrite(element, obj);
            return obj;
        }

        private static JsonNode toNode(object value, Type type)
        {
            if (type == typeof(string))
            {
                return JsonValue.Create((string)value ?? "");
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                return JsonSerializer.SerializeToNode(value, type, mCompact);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var array = new JsonArray();
                if (value != null)
                {
                    foreach (var item in (IEnumerable)value)
                    {
                        array.Add(toNode(item, itemType));
                    }
                }
                return array;
            }
            if (value == null)
            {
                if (type.GetConstructor(Type.EmptyTypes) == null)
                {
                    return null;
                }
                value = Activator.CreateInstance(type);
            }
            var obj = new JsonObject();
            foreach (var field in serializedFields(type))
            {
                obj[field.Name] = toNode(field.GetValue(value), field.FieldType);
            }
            return obj;
        }
    }
}

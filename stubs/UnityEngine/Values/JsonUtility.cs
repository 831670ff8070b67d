// Stand-in for UnityEngine's JsonUtility (Unity is not here): Unity's rules, by reflection — public fields and
// [SerializeField] non-public fields (not static, readonly or [NonSerialized]) of the object and of nested
// [Serializable] classes/structs; primitives, string, enums (as numbers), one-dimensional arrays and List<T>.
// Dictionaries, other System types, delegates, UnityEngine.Object references and properties are skipped.
// A null string is written as "", a null list/array as [], a null nested class as an object of its defaults;
// nesting stops at depth 10. Reading keeps fields the JSON does not name.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> FieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (IsLeaf(type) || ElementType(type) != null)
            {
                return "{}";
            }
            var options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // Any type that gets past this check is built by reflection, including a MonoBehaviour
            // or ScriptableObject type, unlike Unity, which throws this ArgumentException for
            // UnityEngine.Object types and leaves them to FromJsonOverwrite.
            if (IsLeaf(type) || ElementType(type) != null || type.IsAbstract || type.IsInterface)
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object obj = Create(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return;
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                ReadObject(objectToOverwrite, doc.RootElement, 0);
            }
        }

        // ---- which fields and types take part ----

        private static bool IsLeaf(Type t)
        {
            return t == typeof(string) || t.IsEnum || (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr));
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // A [Serializable] class or struct of the game or of the engine values (not System's, not a UnityEngine.Object).
        private static bool IsComposite(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsPrimitive || t.IsEnum || t.ContainsGenericParameters
                || (t.Attributes & TypeAttributes.Serializable) == 0 || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Namespace == "System" || (t.Namespace != null && t.Namespace.StartsWith("System.", StringComparison.Ordinal)))
            {
                return false;
            }
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.FullName == "UnityEngine.Object")
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsSupported(Type t, int depth)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                return ElementType(e) == null && IsSupported(e, depth);
            }
            return IsLeaf(t) || (IsComposite(t) && depth <= MaxDepth);
        }

        private static FieldInfo[] Fields(Type type)
        {
            return FieldCache.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                {
                    // The engine's own classes (Object, Component, MonoBehaviour...) hold nothing Unity serializes.
                    if (!(b.Namespace == "UnityEngine" && b.IsClass))
                    {
                        chain.Insert(0, b);
                    }
                }
                var fields = new List<FieldInfo>();
                foreach (Type b in chain)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized)
                        {
                            continue;
                        }
                        if (f.IsPublic || HasSerializeField(f))
                        {
                            fields.Add(f);
                        }
                    }
                }
                return fields.ToArray();
            });
        }

        private static bool HasSerializeField(FieldInfo f)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                string name = a.GetType().Name;
                if (name == "SerializeField" || name == "SerializeFieldAttribute")
                {
                    return true;
                }
            }
            return false;
        }

        private static object Create(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsSupported(f.FieldType, depth + 1))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
                }
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            Type e = ElementType(t);
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
            }
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (!double.IsFinite(d))
                {
                    // NaN and infinities are not JSON numbers; they are kept as text.
                    w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                }
                else if (v is float f)
                {
                    w.WriteNumberValue(f);
                }
                else
                {
                    w.WriteNumberValue(d);
                }
            }
            else if (t == typeof(ulong) || (t.IsEnum && Enum.GetUnderlyingType(t) == typeof(ulong)))
            {
                w.WriteNumberValue(Convert.ToUInt64(v));
            }
            else if (t.IsPrimitive || t.IsEnum)
            {
                w.WriteNumberValue(v is char c ? c : Convert.ToInt64(v));
            }
            else if (e != null)
            {
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v)
                    {
                        WriteValue(w, e, item, depth);
                    }
                }
                w.WriteEndArray();
            }
            else
            {
                WriteObject(w, v ?? Create(t), depth);
            }
        }

        // ---- reading ----

        private static void ReadObject(object target, JsonElement json, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement el) && IsSupported(f.FieldType, depth + 1)
                    && TryRead(f.FieldType, el, f.GetValue(target), depth + 1, out object value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static bool TryRead(Type t, JsonElement el, object current, int depth, out object value)
        {
            value = null;
            JsonValueKind kind = el.ValueKind;
            try
            {
                if (t == typeof(string))
                {
                    if (kind != JsonValueKind.String)
                    {
                        return false;
                    }
                    value = el.GetString();
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                    {
                        value = kind == JsonValueKind.True;
                        return true;
                    }
                    if (kind == JsonValueKind.Number)
                    {
                        value = el.GetDouble() != 0;
                        return true;
                    }
                    return false;
                }
                if (t == typeof(float) || t == typeof(double))
                {
                    double d;
                    if (kind == JsonValueKind.Number)
                    {
                        d = el.GetDouble();
                    }
                    else if (kind != JsonValueKind.String || !double.TryParse(el.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        return false;
                    }
                    value = t == typeof(float) ? (object)(float)d : d;
                    return true;
                }
                if (t.IsPrimitive || t.IsEnum)
                {
                    if (kind != JsonValueKind.Number)
                    {
                        return false;
                    }
                    Type u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                    object n;
                    if (u == typeof(ulong))
                    {
                        n = el.GetUInt64();
                    }
                    else if (el.TryGetInt64(out long l))
                    {
                        n = l;
                    }
                    else
                    {
                        n = (long)Math.Truncate(el.GetDouble());
                    }
                    value = u == typeof(char) ? (char)Convert.ToUInt16(n) : Convert.ChangeType(n, u, CultureInfo.InvariantCulture);
                    if (t.IsEnum)
                    {
                        value = Enum.ToObject(t, value);
                    }
                    return true;
                }
                Type e = ElementType(t);
                if (e != null)
                {
                    if (kind != JsonValueKind.Array)
                    {
                        return false;
                    }
                    var items = new List<object>();
                    foreach (JsonElement item in el.EnumerateArray())
                    {
                        items.Add(TryRead(e, item, null, depth, out object v) ? v : (e.IsValueType ? Activator.CreateInstance(e) : DefaultElement(e, depth)));
                    }
                    IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (t.IsArray)
                        {
                            list[i] = items[i];
                        }
                        else
                        {
                            list.Add(items[i]);
                        }
                    }
                    value = list;
                    return true;
                }
                if (kind != JsonValueKind.Object)
                {
                    return false;
                }
                object target = current ?? Create(t);
                ReadObject(target, el, depth);
                value = target;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return false;
            }
        }

        // An unreadable list element: "" for strings, a default object for classes.
        private static object DefaultElement(Type e, int depth)
        {
            return e == typeof(string) ? "" : Create(e);
        }
    }
}

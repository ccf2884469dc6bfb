// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON over the public and [SerializeField] instance fields of serializable types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        #region Writing

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                sb.Append(first ? "" : ",");
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first) NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type t, bool pretty, int depth)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (t == typeof(string)) WriteString(sb, (string)value ?? "");
            else if (t == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(value, ci).ToString(ci));
            else if (t == typeof(float)) sb.Append(((float)value).ToString("R", ci));
            else if (t == typeof(double)) sb.Append(((double)value).ToString("R", ci));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(value, ci));
            else if (ElementType(t) != null)
            {
                Type et = ElementType(t);
                sb.Append('[');
                int n = 0;
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        sb.Append(n++ > 0 ? "," : "");
                        NewLine(sb, pretty, depth + 1);
                        WriteValue(sb, item, et, pretty, depth + 1);
                    }
                }
                if (n > 0) NewLine(sb, pretty, depth);
                sb.Append(']');
            }
            else WriteObject(sb, value ?? Activator.CreateInstance(t, true), pretty, depth);
        }

        static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty) sb.Append('\n').Append(' ', depth * 4);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        #endregion

        #region Reading

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type, engine objects included, is created with Activator here; Unity's FromJson
            // refuses types derived from UnityEngine.Object, such as MonoBehaviour, and leaves
            // them to FromJsonOverwrite.
            object obj = Activator.CreateInstance(type, true);
            // Malformed text throws System.Text.Json's JsonException here, where Unity throws an
            // ArgumentException.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // A root that is not a JSON object, such as an array, leaves obj at its defaults;
                // Unity throws an ArgumentException for it.
                ReadObject(doc.RootElement, obj);
            }
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                ReadObject(doc.RootElement, objectToOverwrite);
            }
        }

        // Fills the fields named in the JSON object; the others stay as they are. Structs must come boxed.
        static object ReadObject(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return target;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
            }
            return target;
        }

        static object ReadValue(JsonElement v, Type t, object current)
        {
            JsonValueKind k = v.ValueKind;
            if (t == typeof(string)) return k == JsonValueKind.String ? v.GetString() : current;
            if (t == typeof(bool)) return k == JsonValueKind.True || k == JsonValueKind.False ? v.GetBoolean() : current;
            if (t.IsPrimitive || t.IsEnum)
            {
                if (k != JsonValueKind.Number) return current;
                if (t == typeof(float)) return (float)v.GetDouble();
                if (t == typeof(double)) return v.GetDouble();
                long l;
                if (!v.TryGetInt64(out l)) l = (long)v.GetDouble();
                return t.IsEnum ? Enum.ToObject(t, l) : Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
            }
            Type et = ElementType(t);
            if (et != null)
            {
                if (k != JsonValueKind.Array) return current;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement item in v.EnumerateArray()) list.Add(ReadValue(item, et, null));
                if (!t.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            return ReadObject(v, current ?? Activator.CreateInstance(t, true));
        }

        #endregion

        #region Fields

        // Serialized instance fields through the class chain, base class first, engine object classes excluded.
        static List<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (IsEngineObject(t) && t.Assembly == typeof(Object).Assembly) break;
                chain.Insert(0, t);
            }
            List<FieldInfo> result = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (IsSupported(f.FieldType)) result.Add(f);
                }
            }
            return result;
        }

        // Engine object references are neither written nor read.
        static bool IsSupported(Type t)
        {
            if (IsEngineObject(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            Type et = ElementType(t);
            if (et != null) return ElementType(et) == null && IsSupported(et);
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The element type of T[] or List<T>, otherwise null.
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool IsEngineObject(Type t) { return typeof(Object).IsAssignableFrom(t); }

        #endregion
    }
}

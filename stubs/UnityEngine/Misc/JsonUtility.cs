// Stand-in for Unity's JsonUtility (outside code, not rebuilt): JSON of the serialized fields (public or [SerializeField]): numbers, bools, strings, enums as ints, lists, arrays, nested [Serializable] classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            var opts = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(ms, opts)) WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object o = Create(type);
            using (var doc = Parse(json)) Populate(doc.RootElement, o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (var doc = Parse(json)) Populate(doc.RootElement, objectToOverwrite);
        }

        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static object Create(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return Activator.CreateInstance(t, true);
        }

        // Serialized fields, base class first, in declaration order; engine base classes contribute none.
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
            {
                if (b.Assembly == typeof(JsonUtility).Assembly && typeof(Object).IsAssignableFrom(b)) break;
                chain.Insert(0, b);
            }
            foreach (var b in chain)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, true))
                        yield return f;
        }

        static Type ElementType(Type t)
            => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
             : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            var e = ElementType(t);
            if (e != null) return allowCollection && Serializable(e, false);
            // A field holding any UnityEngine.Object is left out of the JSON here, unlike Unity,
            // which writes such a reference as an object with its instanceID.
            if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if ((t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void WriteObject(Utf8JsonWriter w, object o)
        {
            w.WriteStartObject();
            foreach (var f in Fields(o.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(o));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v)
        {
            if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsFinite(d)) { if (t == typeof(float)) w.WriteNumberValue((float)v); else w.WriteNumberValue(d); }
                else w.WriteStringValue(double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity");
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, e, item);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Create(t));
        }

        static void Populate(JsonElement e, object o)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(o.GetType()))
                if (e.TryGetProperty(f.Name, out var p) && Read(p, f.FieldType, f.GetValue(o), out var v))
                    f.SetValue(o, v);
        }

        static bool Read(JsonElement e, Type t, object existing, out object v)
        {
            v = null;
            var k = e.ValueKind;
            if (t == typeof(bool))
            {
                if (k == JsonValueKind.True || k == JsonValueKind.False) v = e.GetBoolean();
                else if (k == JsonValueKind.Number) v = e.GetDouble() != 0;
                return v != null;
            }
            if (t == typeof(string))
            {
                if (k != JsonValueKind.String) return false;
                v = e.GetString();
                return true;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                double d;
                if (k == JsonValueKind.Number) d = e.GetDouble();
                else if (k == JsonValueKind.String && double.TryParse(e.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) { }
                else return false;
                if (t.IsEnum) v = Enum.ToObject(t, e.TryGetInt64(out long l) ? l : (long)d);
                else if (t == typeof(float)) v = (float)d;
                else if (t == typeof(double)) v = d;
                else if (t == typeof(char)) v = (char)(long)d;
                else if (t == typeof(ulong)) v = e.TryGetUInt64(out ulong u) ? u : (ulong)d;
                else v = Convert.ChangeType(e.TryGetInt64(out long l2) ? l2 : (long)d, t);
                return true;
            }
            if (ElementType(t) is Type et)
            {
                if (k != JsonValueKind.Array) return false;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var item in e.EnumerateArray())
                    list.Add(Read(item, et, null, out var iv) ? iv : Create(et));
                if (t.IsArray) { var arr = Array.CreateInstance(et, list.Count); list.CopyTo(arr, 0); v = arr; }
                else v = list;
                return true;
            }
            if (k != JsonValueKind.Object) return false;
            v = existing ?? Create(t);
            Populate(e, v);
            return true;
        }
    }
}

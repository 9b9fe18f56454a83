// Replacement for JsonFx.Json 1.x (only the members the project calls), built on Newtonsoft.Json.
// Writes/reads the JsonFx wire format: optional leading type hint, get+set properties then public fields,
// enums as names, non-ASCII escaped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using NJ = Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReaderSettings
    {
        public string TypeHintName { get; set; }
    }

    public class JsonWriterSettings
    {
        public string TypeHintName { get; set; }

        internal bool PrettyPrint { get; set; }
    }

    public static class JsonDataWriter
    {
        public static JsonWriterSettings CreateSettings(bool prettyPrint)
        {
            return new JsonWriterSettings { PrettyPrint = prettyPrint };
        }
    }

    internal static class JsonMembers
    {
        private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;

        /// Public instance properties with a public getter and a setter of any visibility.
        public static IEnumerable<PropertyInfo> Properties(Type type)
        {
            var seen = new HashSet<string>();
            foreach (var property in type.GetProperties(Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null
                    && Setter(property) != null && seen.Add(property.Name))
                {
                    yield return property;
                }
            }
        }

        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(Instance);
        }

        // A private setter declared on a base class is only visible through the declaring type.
        public static MethodInfo Setter(PropertyInfo property)
        {
            return property.GetSetMethod(true)
                ?? property.DeclaringType.GetProperty(property.Name, Instance | BindingFlags.DeclaredOnly)?.GetSetMethod(true);
        }
    }

    public class JsonWriter
    {
        private const int MaxDepth = 64;
        private readonly StringBuilder _output;
        private readonly JsonWriterSettings _settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            _output = output;
            _settings = settings ?? new JsonWriterSettings();
        }

        /// Compact JSON without type hints (JsonFx's default settings).
        public static string Serialize(object value)
        {
            var builder = new StringBuilder();
            new JsonWriter(builder, new JsonWriterSettings()).Write(value);
            return builder.ToString();
        }

        public void Write(object value)
        {
            using (var text = new StringWriter(_output, CultureInfo.InvariantCulture))
            using (var writer = new NJ.JsonTextWriter(text))
            {
                writer.Formatting = _settings.PrettyPrint ? NJ.Formatting.Indented : NJ.Formatting.None;
                writer.IndentChar = '\t';
                writer.Indentation = 1;
                writer.StringEscapeHandling = NJ.StringEscapeHandling.EscapeNonAscii;
                writer.DateTimeZoneHandling = NJ.DateTimeZoneHandling.Utc;
                WriteValue(writer, value, 0);
            }
        }

        private void WriteValue(NJ.JsonWriter writer, object value, int depth)
        {
            if (depth > MaxDepth)
            {
                throw new InvalidOperationException("JSON nesting too deep (cyclic reference?)");
            }
            switch (value)
            {
                case null:
                    writer.WriteNull();
                    return;
                case Enum e:
                    writer.WriteValue(e.ToString());
                    return;
                case double d when double.IsNaN(d) || double.IsInfinity(d):
                case float f when float.IsNaN(f) || float.IsInfinity(f):
                    writer.WriteNull();
                    return;
                case string _:
                case byte[] _:
                case IConvertible _:
                case Guid _:
                case DateTimeOffset _:
                case TimeSpan _:
                case Uri _:
                    writer.WriteValue(value);
                    return;
                case IDictionary dictionary:
                    writer.WriteStartObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        WriteValue(writer, entry.Value, depth + 1);
                    }
                    writer.WriteEndObject();
                    return;
                case IEnumerable items:
                    writer.WriteStartArray();
                    foreach (var item in items)
                    {
                        WriteValue(writer, item, depth + 1);
                    }
                    writer.WriteEndArray();
                    return;
            }
            var type = value.GetType();
            writer.WriteStartObject();
            if (!string.IsNullOrEmpty(_settings.TypeHintName))
            {
                writer.WritePropertyName(_settings.TypeHintName);
                writer.WriteValue(type.FullName + ", " + type.Assembly.GetName().Name);
            }
            // Members are chosen and named here without reading any attributes, so a member marked
            // [JsonIgnore] is still written and one marked [JsonName] keeps its own name in this
            // stub, unlike JsonFx 1.x, which skips the first and writes the second under the given
            // name.
            foreach (var property in JsonMembers.Properties(type))
            {
                writer.WritePropertyName(property.Name);
                WriteValue(writer, property.GetValue(value), depth + 1);
            }
            foreach (var field in JsonMembers.Fields(type))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(value), depth + 1);
            }
            writer.WriteEndObject();
        }
    }

    public class JsonReader
    {
        private readonly string _input;
        private readonly JsonReaderSettings _settings;

        public JsonReader(string input, JsonReaderSettings settings)
        {
            _input = input;
            _settings = settings ?? new JsonReaderSettings();
        }

        public static T Deserialize<T>(string value)
        {
            return new JsonReader(value, null).Deserialize<T>();
        }

        public static object Deserialize(string value, Type type)
        {
            return new JsonReader(value, null).Deserialize(type);
        }

        public T Deserialize<T>()
        {
            return (T)Deserialize(typeof(T));
        }

        /// Untyped: a top-level type hint picks the type; otherwise Dictionary/object[]/primitives.
        public object Deserialize()
        {
            return Deserialize(typeof(object));
        }

        /// Parse errors propagate; empty input gives null.
        public object Deserialize(Type type)
        {
            using (var reader = new NJ.JsonTextReader(new StringReader(_input ?? string.Empty)))
            {
                reader.DateParseHandling = NJ.DateParseHandling.None;
                reader.FloatParseHandling = NJ.FloatParseHandling.Double;
                return reader.Read() ? Read(JToken.Load(reader), type ?? typeof(object)) : null;
            }
        }

        private object Read(JToken token, Type type)
        {
            switch (token)
            {
                case JObject obj:
                    return ReadObject(obj, type);
                case JArray array:
                    return ReadArray(array, type);
                default:
                    return Coerce(((JValue)token).Value, type);
            }
        }

        private object ReadObject(JObject obj, Type type)
        {
            var hinted = Hint(obj, type);
            if (hinted != null)
            {
                type = hinted;
            }
            else if (type == typeof(object))
            {
                type = typeof(Dictionary<string, object>);
            }
            var dictionaryTypes = DictionaryTypes(type);
            if (dictionaryTypes != null)
            {
                var concrete = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(dictionaryTypes) : type;
                var dictionary = (IDictionary)Activator.CreateInstance(concrete, true);
                foreach (var member in obj.Properties())
                {
                    dictionary[Coerce(member.Name, dictionaryTypes[0])] = Read(member.Value, dictionaryTypes[1]);
                }
                return dictionary;
            }
            var result = Activator.CreateInstance(type, true);
            var properties = JsonMembers.Properties(type).ToList();
            var fields = JsonMembers.Fields(type).ToList();
            foreach (var member in obj.Properties())
            {
                if (member.Name == _settings.TypeHintName)
                {
                    continue;
                }
                // JSON members are matched only against the members' own names, first exactly and
                // then ignoring case; a [JsonName] alias, which JsonFx 1.x would use to match a
                // member, is not read in this stub.
                var property = properties.FirstOrDefault(p => p.Name == member.Name)
                    ?? properties.FirstOrDefault(p => string.Equals(p.Name, member.Name, StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    JsonMembers.Setter(property).Invoke(result, new[] { Read(member.Value, property.PropertyType) });
                    continue;
                }
                var field = fields.FirstOrDefault(f => f.Name == member.Name)
                    ?? fields.FirstOrDefault(f => string.Equals(f.Name, member.Name, StringComparison.OrdinalIgnoreCase));
                field?.SetValue(result, Read(member.Value, field.FieldType));
            }
            return result;
        }

        private object ReadArray(JArray array, Type type)
        {
            var elementType = type.IsArray ? type.GetElementType() : ElementType(type) ?? typeof(object);
            var listType = typeof(List<>).MakeGenericType(elementType);
            var list = (IList)Activator.CreateInstance(type.IsArray || type.IsInterface || type == typeof(object) ? listType : type, true);
            foreach (var item in array)
            {
                list.Add(Read(item, elementType));
            }
            if (type.IsArray || type == typeof(object))
            {
                var result = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(result, 0);
                return result;
            }
            return list;
        }

        private Type Hint(JObject obj, Type expected)
        {
            if (string.IsNullOrEmpty(_settings.TypeHintName) || !(obj[_settings.TypeHintName] is JValue { Value: string hint }))
            {
                return null;
            }
            var comma = hint.IndexOf(',');
            var name = hint.Contains('[') || comma < 0 ? hint : hint.Substring(0, comma).Trim();
            var assemblyName = comma < 0 ? null : hint.Substring(comma + 1).Trim();
            Type found = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name, false);
                if (type != null && expected.IsAssignableFrom(type))
                {
                    if (assembly.GetName().Name == assemblyName)
                    {
                        return type;
                    }
                    found = found ?? type;
                }
            }
            var named = found ?? Type.GetType(hint, false);
            return named != null && expected.IsAssignableFrom(named) ? named : null;
        }

        private static Type[] DictionaryTypes(Type type)
        {
            var generic = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return generic?.GetGenericArguments();
        }

        private static Type ElementType(Type type)
        {
            var generic = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return generic?.GetGenericArguments()[0];
        }

        private static object Coerce(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            type = underlying ?? type;
            if (value is BigInteger big)
            {
                value = (double)big;
            }
            if (type == typeof(object))
            {
                return value is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : value;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            var text = value as string;
            if (type.IsEnum)
            {
                return text != null ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
            }
            if (type == typeof(Guid))
            {
                return new Guid(text);
            }
            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(text);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON through Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Like Unity: only instance fields that are public or carry [SerializeField], not readonly, not
    /// [NonSerialized], of a type Unity can serialize (primitives, string, enums, Unity value types,
    /// [Serializable] classes and structs, and one-level arrays and List&lt;T&gt; of those). Properties and
    /// dictionaries are skipped.
    /// </summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft writes a null string or a null [Serializable] class field as null, whereas
        /// Unity writes an empty string or an object with default field values.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringWriter text = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                JsonSerializer.Create(settings).Serialize(writer, obj);
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        /// <summary>Null for an empty text, as Unity answers; a malformed text throws ArgumentException.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                return JsonConvert.DeserializeObject(json, type, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json)) return;
            try
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (IsUnityValueType(objectType)) return base.GetSerializableMembers(objectType);
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerializedField(field) && names.Add(field.Name)) members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo && !IsUnityValueType(member.DeclaringType))
                {
                    property.Readable = true;
                    property.Writable = true;
                    property.Ignored = false;
                }
                return property;
            }

            static bool IsSerializedField(FieldInfo field)
            {
                if (field.IsInitOnly || field.IsLiteral) return false;
                if (field.IsDefined(typeof(NonSerializedAttribute), false)) return false;
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) return false;
                return IsSerializableType(field.FieldType, true);
            }

            static bool IsSerializableType(Type type, bool allowCollection)
            {
                if (type.IsPrimitive) return type != typeof(IntPtr) && type != typeof(UIntPtr);
                if (type == typeof(string) || type.IsEnum) return true;
                if (type.IsArray)
                {
                    return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
                }
                if (IsUnityValueType(type)) return true;
                if (type.Assembly == typeof(object).Assembly) return false;
                if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return false;
                return type.IsDefined(typeof(SerializableAttribute), false);
            }

            /// <summary>The stand-in's own Unity types (vectors, colours, curves...), which declare their JSON shape.</summary>
            static bool IsUnityValueType(Type type)
            {
                return type.Namespace == "UnityEngine" && type.IsDefined(typeof(JsonObjectAttribute), false);
            }
        }
    }
}

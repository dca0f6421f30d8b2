// Stand-in for Unity's serializer defaults (Unity engine): serialized fields of a new component are never null.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serializer gives every serialized field of a component or ScriptableObject a value: a string
    /// becomes "", an array or list an empty one, and a [Serializable] class an instance of its own.
    /// </summary>
    internal static class SerializationDefaults
    {
        /// <summary>
        /// Fill walks the target's fields from its own type up to the engine base types and gives
        /// each null public or [SerializeField] field the value DefaultFor picks; DefaultFor fills
        /// each new [Serializable] instance it makes the same way, one level deeper, and stops
        /// after eight levels.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Fill(object target)
        {
            Fill(target, 0);
        }

        static void Fill(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.GetValue(target) != null) continue;
                    object value = DefaultFor(field.FieldType, depth);
                    if (value != null) field.SetValue(target, value);
                }
            }
        }

        static object DefaultFor(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return null;
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && Attribute.IsDefined(type, typeof(SerializableAttribute))
                && !typeof(IDictionary).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"))
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(type, true);
                Fill(instance, depth + 1);
                return instance;
            }
            return null;
        }
    }
}

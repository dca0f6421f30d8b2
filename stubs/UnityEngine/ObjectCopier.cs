// Stand-in for Unity's serialization copy used by Instantiate (Unity engine): the serialized field values copied, references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies what Unity serializes. A game's script gets the public and [SerializeField] fields (not static, const,
    /// readonly or [NonSerialized]) of a serializable type; the stand-ins' own types hold in their fields what Unity
    /// serializes natively, so theirs are copied but for [NonSerialized] runtime state. A field not copied keeps the
    /// value the copy's constructor gave it.
    /// </summary>
    internal static class ObjectCopier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object from, object to, Func<object, object> remap)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Transform)) break;
                CopyDeclared(t, from, to, remap, 0);
            }
        }

        static void CopyDeclared(Type t, object from, object to, Func<object, object> remap, int depth)
        {
            foreach (FieldInfo field in t.GetFields(Fields))
            {
                if (IsSerialized(field)) field.SetValue(to, CopyValue(field.GetValue(from), remap, depth));
            }
        }

        static bool IsStandIn(Type type)
        {
            return type.Assembly == typeof(ObjectCopier).Assembly;
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized) return false;
            if (IsStandIn(field.DeclaringType)) return true;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
            Type type = field.FieldType;
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            return IsSerializable(type);
        }

        /// <summary>Unity objects, primitives, enums, strings, the engine's structs and [Serializable] classes and structs.</summary>
        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray || type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
            return (IsStandIn(type) && type.IsValueType) || Attribute.IsDefined(type, typeof(SerializableAttribute));
        }

        static object CopyValue(object value, Func<object, object> remap, int depth)
        {
            if (value == null) return null;
            if (value is Object unityObject) return remap(unityObject);
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 8) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), remap, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, remap, depth + 1));
                return list;
            }
            if (type.IsValueType && IsStandIn(type)) return value;
            bool systemType = type.Namespace != null && type.Namespace.StartsWith("System");
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)) && !systemType && (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
            {
                object copy = Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) CopyDeclared(t, value, copy, remap, depth + 1);
                return copy;
            }
            return value;
        }
    }
}

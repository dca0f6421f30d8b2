// Stand-in for Unity's serialization copy used by Instantiate (Unity engine): field values copied, references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object from, object to, Func<object, object> remap)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Transform)) break;
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (!field.IsInitOnly) field.SetValue(to, CopyValue(field.GetValue(from), remap, 0));
                }
            }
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
            if (type.IsValueType) return value;
            bool systemType = type.Namespace != null && type.Namespace.StartsWith("System");
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)) && !systemType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Fields))
                    {
                        if (!field.IsInitOnly) field.SetValue(copy, CopyValue(field.GetValue(value), remap, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}

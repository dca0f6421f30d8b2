// Stand-in for UnityEngine.Object (Unity engine): object identity, names, Unity's null rule, Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId = 1;
        readonly int instanceId;
        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            // Unity's ToString puts the full type name in the parentheses, as "Cube
            // (UnityEngine.GameObject)", while this stub uses the short name and gives "Cube
            // (GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && !IsAlive(this));
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            // Two different destroyed objects compare equal in this stub, but Unity compares two
            // non-null references by instance ID, so it treats them as unequal.
            if (!aAlive && !bAlive) return true;
            if (!aAlive || !bAlive) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            Lifetime.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Lifetime.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifetime.DestroyImmediate(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Lifetime.DontDestroyOnLoad(target);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Lifetime.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Lifetime.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Lifetime.Instantiate(original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Lifetime.Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Lifetime.Instantiate(original, position, rotation, parent);
        }

        public static Object Instantiate(Object original)
        {
            return Lifetime.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Lifetime.Instantiate(original, parent, false);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Lifetime.FindObjectOfType<T>();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Lifetime.FindObjectsOfType<T>();
        }

        public static Object FindObjectOfType(Type type)
        {
            return Lifetime.FindObjectOfType(type);
        }
    }
}

// The host's part of Unity's asset database: a data asset shipped as JSON, with the assets it points at written inline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Reads Resources/Data/TypeName.json into a data asset. JsonUtility fills the plain fields; a field that in
    /// Unity points at another asset is written inline and linked here, as the asset database would link it:
    /// a ScriptableObject (or a list of them) is an object read the same way, its class named by "class" when it
    /// is a subclass of the field's type; a component is {"class": "..."} on a blank inactive object (as a prefab's
    /// component is, never woken); a GameObject is a blank inactive prefab carrying the "components" listed, with its
    /// "children" (prefabs written the same way) under it.
    /// </summary>
    public static class DataAssets
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static GameObject holder;
        static readonly Dictionary<Type, ScriptableObject> loaded = new Dictionary<Type, ScriptableObject>();
        // Within one asset file, an object given "$id" is the one a later {"$ref": id} points at (one asset, many users).
        static readonly Dictionary<string, ScriptableObject> named = new Dictionary<string, ScriptableObject>();

        /// <summary>The shipped asset of that type (one for all that point at it), or null when no JSON file ships for it.</summary>
        public static ScriptableObject Load(Type type)
        {
            if (holder == null)
            {
                // A fresh start of the player (or the first load): the assets are read anew.
                loaded.Clear();
                holder = new GameObject("Data assets");
                holder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(holder);
            }
            ScriptableObject known;
            if (loaded.TryGetValue(type, out known) && known != null) return known;
            TextAsset text = Resources.Load<TextAsset>("Data/" + type.Name);
            if (text == null || string.IsNullOrEmpty(text.text)) return null;
            named.Clear();
            ScriptableObject asset = ReadAsset(type, JObject.Parse(text.text));
            asset.name = type.Name;
            loaded[type] = asset;
            return asset;
        }

        /// <summary>
        /// An empty list field of data assets (array or List): the element type's JSON file when it holds an array,
        /// one asset per item; null when none ships (the field stays as it is).
        /// </summary>
        public static object LoadList(Type listType)
        {
            Type element = ElementOf(listType);
            if (element == listType || !typeof(ScriptableObject).IsAssignableFrom(element) || element.IsAbstract) return null;
            TextAsset text = Resources.Load<TextAsset>("Data/" + element.Name);
            if (text == null || string.IsNullOrEmpty(text.text) || !text.text.TrimStart().StartsWith("[")) return null;
            named.Clear();
            return Make(listType, JArray.Parse(text.text));
        }

        static ScriptableObject ReadAsset(Type type, JObject json)
        {
            if (json["$ref"] != null) return named[(string)json["$ref"]];
            ScriptableObject asset = ScriptableObject.CreateInstance(ClassOf(type, json));
            if (json["$id"] != null) named[(string)json["$id"]] = asset;
            Populate(asset, json);
            return asset;
        }

        static void Populate(object target, JObject json)
        {
            JsonUtility.FromJsonOverwrite(json.ToString(), target);
            Link(target, json);
        }

        /// <summary>Links the asset references of the object's fields, and of the plain serializable objects it holds.</summary>
        static void Link(object target, JObject json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)) continue;
                    JToken value;
                    if (!json.TryGetValue(field.Name, out value)) continue;
                    if (IsReference(ElementOf(field.FieldType))) field.SetValue(target, Make(field.FieldType, value));
                    else if (IsPlain(ElementOf(field.FieldType))) LinkPlain(field.GetValue(target), value);
                    else if (IsPlainStruct(field.FieldType) && value is JObject)
                    {
                        // A [Serializable] struct is held by value: its references are linked in a copy put back.
                        object held = field.GetValue(target);
                        Link(held, (JObject)value);
                        field.SetValue(target, held);
                    }
                }
            }
        }

        static object Make(Type type, JToken value)
        {
            if (value.Type == JTokenType.Null) return null;
            Type element = ElementOf(type);
            if (element != type)
            {
                List<object> items = value.Select(v => Make(element, v)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (type == typeof(Sprite)) return Prefabs.BlankSprite();
            JObject json = (JObject)value;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ReadAsset(type, json);
            if (type == typeof(GameObject)) return Prefab(json);
            GameObject owner = Blank(type.Name);
            return AddComponent(owner, ClassOf(type, json), json);
        }

        /// <summary>A blank prefab: an inactive object with its child prefabs and the components listed, each with its fields.</summary>
        static GameObject Prefab(JObject json)
        {
            GameObject prefab = Blank((string)json["name"] ?? "prefab");
            JArray children = json["children"] as JArray;
            if (children != null)
            {
                foreach (JObject child in children)
                {
                    Prefab(child).transform.SetParent(prefab.transform, false);
                }
            }
            JArray components = json["components"] as JArray;
            if (components != null)
            {
                foreach (JObject component in components)
                {
                    AddComponent(prefab, ClassOf(typeof(Component), component), component);
                }
                Prefabs.Fill(prefab); // what the components reference sits on the prefab's own children
            }
            return prefab;
        }

        static Component AddComponent(GameObject owner, Type type, JObject json)
        {
            Component component = owner.AddComponent(type);
            Populate(component, json);
            return component;
        }

        /// <summary>An object of the asset database: inactive (so nothing on it runs) and kept across scenes.</summary>
        static GameObject Blank(string name)
        {
            GameObject made = new GameObject(name);
            made.transform.SetParent(holder.transform, false);
            return made;
        }

        static void LinkPlain(object held, JToken value)
        {
            IList list = held as IList;
            JArray items = value as JArray;
            if (list != null && items != null)
            {
                for (int i = 0; i < list.Count && i < items.Count; i++)
                {
                    if (list[i] != null && items[i] is JObject) Link(list[i], (JObject)items[i]);
                }
            }
            else if (held != null && value is JObject)
            {
                Link(held, (JObject)value);
            }
        }

        /// <summary>A plain [Serializable] class, which Unity serializes inline (its asset references linked in place).</summary>
        static bool IsPlain(Type type)
        {
            return type.IsClass && type != typeof(string) && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type);
        }

        static bool IsPlainStruct(Type type)
        {
            return type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.IsSerializable && type.Assembly != typeof(GameObject).Assembly;
        }

        static bool IsReference(Type type)
        {
            return typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Sprite);
        }

        static Type ElementOf(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return type;
        }

        /// <summary>The class named by "class" (a game or stand-in class deriving from the field's type), else the field's type.</summary>
        static Type ClassOf(Type declared, JObject json)
        {
            string name = (string)json["class"];
            if (string.IsNullOrEmpty(name)) return declared;
            foreach (Assembly assembly in new[] { typeof(Hospital.RotatableObject).Assembly, typeof(GameObject).Assembly })
            {
                Type found = assembly.GetTypes().FirstOrDefault(t => (t.FullName == name || t.Name == name) && declared.IsAssignableFrom(t) && !t.IsAbstract);
                if (found != null) return found;
            }
            throw new InvalidOperationException("Data asset: no class " + name + " deriving from " + declared.Name);
        }
    }
}

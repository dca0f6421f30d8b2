// The host's part of the prefab files: a blank object for each serialized reference that a prefab would have filled.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Unity builds each panel and object from a prefab whose references point at its own child objects
    /// (texts, images, buttons, sub-views). No prefab files exist here, so each still-empty reference of a
    /// component gets a blank child object carrying the referenced component, as a prefab with no art would.
    /// Singletons (classes that keep a static instance of themselves) are never made twice: they are the
    /// scene's roots. Missing art stays blank: a sprite reference gets one blank placeholder sprite.
    /// </summary>
    public static class Prefabs
    {
        const int MaxDepth = 4;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Sprite blankSprite;

        /// <summary>Fills the empty references of every component on the object and on its children.</summary>
        public static void Fill(GameObject root)
        {
            foreach (Component component in root.GetComponentsInChildren<Component>(true))
            {
                Fill(component, 0, new HashSet<Type>());
            }
        }

        static void Fill(Component component, int depth, HashSet<Type> path)
        {
            if (depth >= MaxDepth || component is Transform) return;
            Type own = component.GetType();
            if (!IsFromGameOrStandIn(own) || !path.Add(own)) return;
            for (Type t = own; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsInitOnly || field.IsNotSerialized) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.GetValue(component) as UnityEngine.Object != null) continue;
                    object value = Blank(field, component, depth, path);
                    if (value != null) field.SetValue(component, value);
                }
            }
            path.Remove(own);
        }

        static object Blank(FieldInfo field, Component owner, int depth, HashSet<Type> path)
        {
            Type type = field.FieldType;
            if (type == typeof(Sprite)) return BlankSprite();
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) return DataAsset(type);
            if (type == typeof(GameObject)) return ListElement(owner, field, depth, path) ?? Child(owner, field.Name).gameObject;
            if (type == typeof(Transform)) return Child(owner, field.Name);
            if (type == typeof(RectTransform)) return Child(owner, field.Name).gameObject.AddComponent<RectTransform>();
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || IsSingleton(type)) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            Transform child = Child(owner, field.Name);
            Component made = child.gameObject.AddComponent(type);
            Component ui = AddViewHolderUI(type, child.gameObject);
            Fill(made, depth + 1, path);
            if (ui != null) Fill(ui, depth + 1, path);
            return made;
        }

        /// <summary>
        /// A data asset (a ScriptableObject database or config): the JSON file Resources/Data/TypeName where the
        /// game ships one, else an empty asset of that type, as a new asset made in the editor is.
        /// </summary>
        static object DataAsset(Type type)
        {
            ScriptableObject shipped = DataAssets.Load(type);
            if (shipped != null) return shipped;
            ScriptableObject blank = ScriptableObject.CreateInstance(type);
            blank.name = type.Name;
            return blank;
        }

        /// <summary>
        /// The list element of a scroll manager (MyBeautyFactory.AbstractScrollUIManager&lt;T, P&gt;) is the prefab of one row:
        /// it carries the game's one view holder for T and P, with its popup UI, which the manager takes after instantiating it.
        /// </summary>
        static GameObject ListElement(Component owner, FieldInfo field, int depth, HashSet<Type> path)
        {
            if (field.Name != "listElement") return null;
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                if (!t.IsGenericType || t.GetGenericTypeDefinition().FullName != "MyBeautyFactory.AbstractScrollUIManager`2") continue;
                Type holderBase = t.Assembly.GetType("SmartUI.IItemViewHolder`2")?.MakeGenericType(t.GetGenericArguments());
                Type[] holders = Array.FindAll(t.Assembly.GetTypes(), h => !h.IsAbstract && holderBase != null && holderBase.IsAssignableFrom(h));
                if (holders.Length != 1) return null;
                GameObject row = Child(owner, field.Name).gameObject;
                Component made = row.AddComponent(holders[0]);
                Component ui = AddViewHolderUI(holders[0], row);
                Fill(made, depth + 1, path);
                if (ui != null) Fill(ui, depth + 1, path);
                return row;
            }
            return null;
        }

        /// <summary>A view holder (SmartUI.IItemViewHolder) finds its popup UI on its own object, as its prefab carries both.</summary>
        static Component AddViewHolderUI(Type type, GameObject holder)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "SmartUI.IItemViewHolder`2")
                {
                    Type ui = t.GetGenericArguments()[1];
                    if (typeof(Component).IsAssignableFrom(ui) && !ui.IsAbstract && holder.GetComponent(ui) == null) return holder.AddComponent(ui);
                    return null;
                }
            }
            return null;
        }

        static Transform Child(Component owner, string name)
        {
            GameObject child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }

        static Sprite BlankSprite()
        {
            if (blankSprite == null)
            {
                blankSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                blankSprite.name = "blank";
            }
            return blankSprite;
        }

        static bool IsFromGameOrStandIn(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly == "Game" || assembly == "Stubs";
        }

        /// <summary>A class that keeps a static field of its own type is a singleton: the scene holds the one.</summary>
        static bool IsSingleton(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == type) return true;
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (p.PropertyType == type) return true;
            }
            return false;
        }
    }
}

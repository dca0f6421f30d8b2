// Stand-in for the Unity engine's object lifetime: Awake/OnEnable/Start/OnDisable/OnDestroy, activation, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifetime
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> all = new HashSet<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<Behaviour> enabledCalled = new HashSet<Behaviour>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<Object> persistent = new HashSet<Object>();
        static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>While a scene is being built, Awake and OnEnable wait until all its objects and references are in place.</summary>
        internal static bool holdMessages;

        internal static void Reset()
        {
            roots.Clear();
            all.Clear();
            behaviours.Clear();
            awoken.Clear();
            enabledCalled.Clear();
            pendingStart.Clear();
            started.Clear();
            pendingDestroy.Clear();
            persistent.Clear();
            scriptables.Clear();
            holdMessages = false;
        }

        internal static void Register(GameObject go)
        {
            all.Add(go);
            roots.Add(go);
            go.ownerScene = SceneManagement.SceneManager.GetActiveScene();
        }

        internal static void RootRemoved(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void RootAdded(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            go.ownerScene = SceneManagement.SceneManager.GetActiveScene();
        }

        internal static int RootIndex(GameObject go)
        {
            return roots.IndexOf(go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return roots.ToArray().SelectMany(r => r.SelfAndDescendants(true)).Where(go => Object.IsAlive(go));
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.Where(go => Object.IsAlive(go)).ToArray();
        }

        internal static void ScriptableCreated(ScriptableObject instance)
        {
            scriptables.Add(instance);
            CallMessage(instance, "Awake");
            CallMessage(instance, "OnEnable");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!messageCache.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                messageCache[type] = cache;
            }
            MethodInfo method;
            if (!cache.TryGetValue(name, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                cache[name] = method;
            }
            return method;
        }

        /// <summary>Calls a Unity message by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object CallMessage(object target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null || method.GetParameters().Length != 0) return null;
            try
            {
                object result = method.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb && (name == "Start"))
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is Behaviour behaviour) behaviours.Add(behaviour);
            if (holdMessages) return;
            if (component.gameObject.activeInHierarchy) Wake(component);
        }

        static void Wake(Component component)
        {
            if (!Object.IsAlive(component)) return;
            if (awoken.Add(component)) CallMessage(component, "Awake");
            if (component is Behaviour b && Object.IsAlive(b) && b.enabled && b.gameObject.activeInHierarchy) Enable(b);
        }

        static void Enable(Behaviour b)
        {
            if (!enabledCalled.Add(b)) return;
            if (!started.Contains(b) && !pendingStart.Contains(b)) pendingStart.Add(b);
            CallMessage(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            if (!enabledCalled.Remove(b)) return;
            CallMessage(b, "OnDisable");
        }

        /// <summary>Runs Awake and OnEnable for a whole tree that became active (or a scene that finished building).</summary>
        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) SleepTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) Disable(b);
            }
            Coroutines.StopAllOn(go);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            HierarchyActiveChanged(go, wasActive);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (holdMessages) return;
            bool nowActive = go.activeInHierarchy;
            if (nowActive == wasActive) return;
            if (nowActive) WakeTree(go);
            else SleepTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (holdMessages || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        internal static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                Behaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (!Object.IsAlive(b) || started.Contains(b)) continue;
                    if (!b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    started.Add(b);
                    CallMessage(b, "Start");
                }
            }
        }

        internal static void CallOnActive(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (Object.IsAlive(b) && started.Contains(b) && b.isActiveAndEnabled) CallMessage(b, message);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in pendingDestroy.ToArray())
            {
                if (entry.Value > Time.time) continue;
                pendingDestroy.Remove(entry);
                DestroyImmediate(entry.Key);
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                if (active) SleepTree(go);
                DestroyTree(go);
                go.transform.DetachForDestroy();
                roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component component)
            {
                if (component is Behaviour b) Disable(b);
                if (component is MonoBehaviour mb) Coroutines.StopAll(mb);
                if (awoken.Remove(component)) CallMessage(component, "OnDestroy");
                component.destroyed = true;
                if (component.gameObject != null) component.gameObject.components.Remove(component);
                Forget(component);
            }
            else
            {
                if (obj is ScriptableObject so)
                {
                    // Only OnDestroy is sent here; Unity sends OnDisable to a ScriptableObject
                    // before OnDestroy when it is destroyed.
                    CallMessage(so, "OnDestroy");
                    scriptables.Remove(so);
                }
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                if (awoken.Remove(c)) CallMessage(c, "OnDestroy");
                c.destroyed = true;
                Forget(c);
            }
            go.destroyed = true;
            all.Remove(go);
            persistent.Remove(go);
        }

        static void Forget(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Remove(b);
                enabledCalled.Remove(b);
                pendingStart.Remove(b);
                started.Remove(b);
            }
            Invokes.Cancel(c as MonoBehaviour, null);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child marks its root as persistent here, and the object's scene is left unchanged;
            // Unity warns that DontDestroyOnLoad only works for root GameObjects, and moves a root
            // it accepts into its own DontDestroyOnLoad scene.
            if (go != null) persistent.Add(go.transform.root.gameObject);
        }

        internal static bool IsPersistent(GameObject go)
        {
            return persistent.Contains(go);
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T)).Cast<T>().ToArray();
        }

        internal static Object FindObjectOfType(Type type)
        {
            return FindAll(type).FirstOrDefault();
        }

        static IEnumerable<Object> FindAll(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return scriptables.Where(s => Object.IsAlive(s) && type.IsInstanceOfType(s)).ToArray();
            }
            if (type == typeof(GameObject))
            {
                return AllGameObjects().Where(go => go.activeInHierarchy).ToArray();
            }
            // Asking for Object itself yields only components here, while Unity's
            // FindObjectsOfType(typeof(Object)) also returns GameObjects and ScriptableObjects.
            return AllGameObjects()
                .Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components)
                .Where(c => type.IsInstanceOfType(c) && Object.IsAlive(c) && (!(c is Behaviour b) || b.enabled))
                .ToArray();
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Copy(original, parent, worldPositionStays, null, null);
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Copy(original, parent, false, position, rotation);
        }

        static Object Copy(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject clone = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                ObjectCopier.CopyFields(so, clone, o => o);
                clone.name = so.name + "(Clone)";
                // The clone gets no Awake or OnEnable here, unlike a ScriptableObject instantiated
                // in Unity.
                scriptables.Add(clone);
                return clone;
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object plain = (Object)Activator.CreateInstance(original.GetType(), true);
                ObjectCopier.CopyFields(original, plain, o => o);
                plain.name = original.name;
                return plain;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool hold = holdMessages;
            holdMessages = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                Func<object, object> remap = o => o != null && map.TryGetValue(o, out object mapped) ? mapped : o;
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform)) ObjectCopier.CopyFields(from, pair.Value, remap);
                }
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component from) ((Component)pair.Value).OnCopied(from, remap);
                }
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally
            {
                holdMessages = hold;
            }
            if (!holdMessages) WakeTree(copy);
            if (original is Component originalComponent) return (Object)map[originalComponent];
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject copy = new GameObject(source.name, types);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.selfActive = source.selfActive;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.attachedTo = copy;
                copy.components.Add(cc);
                if (cc is Behaviour b) behaviours.Add(b);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            source.transform.CopyPoseTo(copy.transform);
            return copy;
        }
    }
}

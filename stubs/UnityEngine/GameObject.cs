// Stand-in for UnityEngine.GameObject (Unity engine): components, activation and the place in the scene tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal SceneManagement.Scene ownerScene;
        Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.attachedTo = this;
            this.components.Add(ownTransform);
            Lifetime.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted and compared as a tag here, unlike Unity, where setting,
        /// comparing or searching for a tag not defined in the tag manager is an error.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// Any int is stored, unlike Unity, which rejects a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!selfActive || destroyed) return false;
                Transform parent = ownTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public SceneManagement.Scene scene
        {
            get { return ownTransform.root.gameObject.ownerScene; }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool wasActive = activeInHierarchy;
            selfActive = value;
            Lifetime.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(ownTransform)) return ownTransform;
                Transform replacement = (Transform)Activator.CreateInstance(componentType, true);
                replacement.attachedTo = this;
                ownTransform.MoveTo(replacement);
                components[components.IndexOf(ownTransform)] = replacement;
                ownTransform = replacement;
                return replacement;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (requiredType != null && GetComponent(requiredType) == null) AddComponent(requiredType);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.attachedTo = this;
            SerializationDefaults.Fill(component);
            components.Add(component);
            Lifetime.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && Object.IsAlive(c)) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && Object.IsAlive(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type && Object.IsAlive(c)) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => Object.IsAlive(c)).OfType<T>().ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in ownTransform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // Unity searches the object itself even when it is inactive, then its active children.
            T own = GetComponent<T>();
            if (own != null && (includeInactive || activeInHierarchy)) return own;
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>());
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity, whose default GetComponentInParent and
        /// GetComponentsInParent skip components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// A method that no component has passes silently here; Unity's SendMessage by default logs
        /// an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) Lifetime.CallMessage(mb, methodName);
            }
        }

        /// <summary>
        /// The name is compared whole, unlike Unity, where a '/' in the name is read as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Lifetime.AllGameObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Lifetime.AllGameObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }
}

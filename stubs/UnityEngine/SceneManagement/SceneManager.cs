// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes the host registers, loaded with their root objects wired as the scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        internal int index;

        public string name { get { return sceneName; } }
        public int buildIndex { get { return handle == 0 ? -1 : index; } }
        public string path { get { return handle == 0 ? "" : "Assets/Scenes/" + sceneName + ".unity"; } }
        /// <summary>
        /// Only the active scene counts as loaded in this stub, unlike Unity, which reports true
        /// for every loaded scene, additive ones included.
        /// </summary>
        public bool isLoaded { get { return handle != 0 && SceneManager.GetActiveScene().handle == handle; } }

        public bool IsValid()
        {
            return handle != 0;
        }

        public GameObject[] GetRootGameObjects()
        {
            int own = handle;
            return Lifetime.Roots().Where(go => go.ownerScene.handle == own).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Action<GameObject[]>> finishers = new Dictionary<string, Action<GameObject[]>>();
        static Scene active;
        static int nextHandle = 1;
        static string pendingLoad;
        static AsyncOperation pendingOperation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Called by the host: a scene by name, and what builds its objects (the part a scene file plays in Unity).
        /// The builder creates GameObjects and components; their Awake and OnEnable wait until it is done and
        /// the scene's references are wired.
        /// </summary>
        public static void Register(string sceneName, Action build)
        {
            Register(sceneName, build, null);
        }

        /// <summary>As Register(name, build); finish then completes the objects after the scene's references are wired.</summary>
        public static void Register(string sceneName, Action build, Action<GameObject[]> finish)
        {
            registered.RemoveAll(r => r.Key == sceneName);
            registered.Add(new KeyValuePair<string, Action>(sceneName, build));
            finishers[sceneName] = finish;
        }

        public static int sceneCount
        {
            // The count is only 0 or 1 here because the stub keeps a single scene, whereas Unity
            // counts every loaded scene.
            get { return active.IsValid() ? 1 : 0; }
        }

        public static int sceneCountInBuildSettings
        {
            get { return registered.Count; }
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index != 0 || !active.IsValid()) throw new ArgumentException("Invalid scene index " + index);
            return active;
        }

        public static Scene GetSceneByName(string name)
        {
            return active.name == name ? active : default(Scene);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(registered[sceneBuildIndex].Key);
        }

        /// <summary>
        /// The mode is ignored: an Additive load still destroys the roots that are not persistent
        /// and reports Single to sceneLoaded, whereas Unity keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!registered.Any(r => r.Key == sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // As in Unity, the load happens at the start of the next frame, not inside the caller.
            pendingLoad = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            pendingOperation = new AsyncOperation();
            if (pendingLoad == null) pendingOperation.Complete();
            return pendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(registered[sceneBuildIndex].Key);
        }

        internal static void ProcessPendingLoad()
        {
            if (pendingLoad == null) return;
            string sceneName = pendingLoad;
            pendingLoad = null;
            LoadNow(sceneName);
            if (pendingOperation != null)
            {
                AsyncOperation operation = pendingOperation;
                pendingOperation = null;
                operation.Complete();
            }
        }

        static void LoadNow(string sceneName)
        {
            int index = registered.FindIndex(r => r.Key == sceneName);
            Scene previous = active;
            foreach (GameObject root in Lifetime.Roots())
            {
                if (!Lifetime.IsPersistent(root)) Lifetime.DestroyImmediate(root);
            }
            if (previous.IsValid() && sceneUnloaded != null) sceneUnloaded(previous);

            active = new Scene { handle = nextHandle++, sceneName = sceneName, index = index };
            Time.levelLoadTime = Time.time;
            List<GameObject> before = Lifetime.Roots().ToList();
            Lifetime.holdMessages = true;
            try
            {
                registered[index].Value();
            }
            finally
            {
                Lifetime.holdMessages = false;
            }
            List<GameObject> created = Lifetime.Roots().Where(go => !before.Contains(go)).ToList();
            foreach (GameObject go in created) go.ownerScene = active;
            Wire(created);
            Action<GameObject[]> finish;
            if (finishers.TryGetValue(sceneName, out finish) && finish != null)
            {
                Lifetime.holdMessages = true;
                try
                {
                    finish(created.ToArray());
                }
                finally
                {
                    Lifetime.holdMessages = false;
                }
            }
            foreach (GameObject go in created) Lifetime.WakeTree(go);
            if (activeSceneChanged != null) activeSceneChanged(previous, active);
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        /// <summary>
        /// Points each still-null serialized reference (a public field, or one marked [SerializeField]) whose type
        /// the scene holds exactly one component of at that component, as the scene file's own wiring would.
        /// </summary>
        static void Wire(List<GameObject> created)
        {
            List<Component> components = created.SelectMany(go => go.GetComponentsInChildren<Component>(true)).ToList();
            foreach (Component component in components)
            {
                for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsInitOnly || !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                        if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                        if (field.GetValue(component) as Object != null) continue;
                        Component[] candidates = components.Where(c => field.FieldType.IsInstanceOfType(c) && !(c is Transform)).ToArray();
                        if (candidates.Length == 1) field.SetValue(component, candidates[0]);
                    }
                }
            }
        }

        internal static void Reset()
        {
            active = default(Scene);
            pendingLoad = null;
            pendingOperation = null;
        }
    }
}

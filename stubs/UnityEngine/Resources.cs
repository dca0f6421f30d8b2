// Stand-in for UnityEngine.Resources (Unity engine): assets read from a folder on disk; a missing asset answers null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset
        {
            get { return loaded; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The assets folder: the UNITY_RESOURCES_PATH environment variable, else the host's choice.</summary>
        public static string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");

        /// <summary>Lets the host hand in an asset built in code (the part Unity's asset database plays).</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && Object.IsAlive(asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            string key = systemTypeInstance.FullName + ":" + path;
            if (cache.TryGetValue(key, out asset) && Object.IsAlive(asset)) return asset;
            asset = LoadFromDisk(path, systemTypeInstance);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return null;
            string full = Path.Combine(root, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            string stem = Path.GetFileName(full);
            return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        static Object LoadFromDisk(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            if (Path.GetExtension(file) == ".prefab" && type.IsAssignableFrom(typeof(GameObject))) return LoadPrefab(file);
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                TextAsset text = new TextAsset(File.ReadAllText(file));
                text.name = Path.GetFileNameWithoutExtension(file);
                return text;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ScriptableObject instance = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), instance);
                instance.name = Path.GetFileNameWithoutExtension(file);
                return instance;
            }
            return null;
        }

        /// <summary>
        /// A prefab file ({"components": [full type names]}): a GameObject named after the file with those components,
        /// kept as an asset is (under a holder that never runs), so only its copies run.
        /// </summary>
        static GameObject LoadPrefab(string file)
        {
            string[] names = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file))["components"].ToObject<string[]>();
            Type[] types = names.Select(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).First(t => t != null)).ToArray();
            GameObject holder = new GameObject("Resources");
            holder.SetActive(false);
            GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file), types);
            prefab.transform.SetParent(holder.transform, false);
            return prefab;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = registered.Where(r => r.Key == path || r.Key.StartsWith(path + "/")).Select(r => r.Value).OfType<T>().ToList();
            if (!string.IsNullOrEmpty(root) && Directory.Exists(Path.Combine(root, path)))
            {
                foreach (string file in Directory.GetFiles(Path.Combine(root, path)))
                {
                    T asset = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
                    if (asset != null && !found.Contains(asset)) found.Add(asset);
                }
            }
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.loaded = Load(path, type);
            PlayerLoop.Post(request.Complete);
            return request;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This only drops the cache entries for the asset, so the next Load reads the file
            // again. The object itself and any registered entry stay as they are, whereas Unity
            // unloads the asset from memory.
            foreach (string key in cache.Where(c => ReferenceEquals(c.Value, assetToUnload)).Select(c => c.Key).ToList()) cache.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is complete at once and unloads nothing, while Unity's runs
            // asynchronously and unloads assets that are no longer referenced.
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}

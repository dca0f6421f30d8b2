using System;
using System.Collections.Generic;
using UnityEngine;

namespace IsoEngine
{
    /// <summary>
    /// The iso engine's scene root: it holds the map camera, the registry of map prefabs (an
    /// object id is an index into objects) and finds the scene's map controllers by type.
    /// </summary>
    public class EngineController : MonoBehaviour
    {
        public BaseCameraController MainCamera;

        /// <summary>
        /// Every prefab the map can place; the map refers to a prefab by its index here.
        /// </summary>
        public List<GameObject> objects = new List<GameObject>();

        private readonly Dictionary<Type, Component> maps = new Dictionary<Type, Component>();

        private void Awake()
        {
            if (MainCamera == null)
            {
                MainCamera = FindObjectOfType<BaseCameraController>();
            }
        }

        /// <summary>
        /// The scene's map controller of type T, or null when the scene has none.
        /// </summary>
        public T GetMap<T>() where T : Component
        {
            Component known;
            if (maps.TryGetValue(typeof(T), out known) && known != null)
            {
                return (T)known;
            }
            T found = FindObjectOfType<T>();
            if (found != null)
            {
                maps[typeof(T)] = found;
            }
            return found;
        }

        /// <summary>
        /// The id of a prefab, registering it on first use.
        /// </summary>
        internal int RegisterObject(GameObject prefab)
        {
            if (prefab == null)
            {
                throw new IsoException("Cannot register a null prefab in the engine");
            }
            int id = objects.IndexOf(prefab);
            if (id < 0)
            {
                objects.Add(prefab);
                id = objects.Count - 1;
            }
            return id;
        }

        /// <summary>
        /// Frees the material a renderer uses (its own copy, made when the renderer changed its
        /// colour), so it does not outlive the renderer.
        /// </summary>
        public static void DestroyMaterial(Renderer renderer)
        {
            if (renderer == null)
            {
                return;
            }
            Material material = renderer.sharedMaterial;
            if (material != null)
            {
                renderer.sharedMaterial = null;
                Destroy(material);
            }
        }
    }
}

// Stand-in for TapjoyUnity.Internal.UnityCompat.UnityDependency (Tapjoy SDK): the hooks the game sets for the SDK; scene changes go to the log.
using System;
using UnityEngine;

namespace TapjoyUnity.Internal.UnityCompat
{
    public static class UnityDependency
    {
        public static Func<int> sceneCount;

        public static Func<SceneCompat> GetActiveScene;

        public static Func<int, SceneCompat> GetSceneAt;

        public static Func<object, string> ToJson;

        public static void OnActiveSceneChanged(SceneCompat previous, SceneCompat current)
        {
            Debug.Log("[Tapjoy] Active scene changed from " + Describe(previous) + " to " + Describe(current));
        }

        public static void OnSceneLoaded(SceneCompat scene, int mode)
        {
            Debug.Log("[Tapjoy] Scene loaded: " + Describe(scene) + " (load mode " + mode + ")");
        }

        public static void OnSceneUnloaded(SceneCompat scene)
        {
            Debug.Log("[Tapjoy] Scene unloaded: " + Describe(scene));
        }

        private static string Describe(SceneCompat scene)
        {
            if (scene == null || !scene.IsValid)
            {
                return "(no scene)";
            }
            return scene.Name + " #" + scene.BuildIndex;
        }
    }
}

/*
 * Performs one-time setup on the first Awake of any instance. It installs the Android API binding
 * when Tapjoy is enabled, then bridges Unity's SceneManager into UnityDependency. Scene events and
 * queries are forwarded as SceneCompat values built by Wrap, and JSON serialization goes to
 * JsonUtility.ToJson. The static initialized flag is shared by all instances, so later Awakes do
 * nothing.
 */
using TapjoyUnity.Internal.UnityCompat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal {
    public sealed class TapjoyUnityInit : MonoBehaviour {
        void Awake() {
            if (!initialized) {
                // The flag is set before the Tapjoy check, so a disabled result is not rechecked
                // by later instances.
                initialized = true;
                if (global::BundleManager.Instance != null && global::BundleManager.Instance.TapjoyEnabled()) {
                    ApiBindingAndroid.Install();
                }
                // With no BundleManager instance, the binding install is skipped but the scene
                // hooks are still registered.
                if (global::BundleManager.Instance != null && !global::BundleManager.Instance.TapjoyEnabled()) {
                    return;
                }
                SceneManager.activeSceneChanged += delegate(Scene oldScene, Scene newScene) {
                    UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                };
                SceneManager.sceneLoaded += delegate(Scene scene, LoadSceneMode mode) {
                    UnityDependency.OnSceneLoaded(Wrap(scene), (int) mode);
                };
                SceneManager.sceneUnloaded += delegate(Scene scene) {
                    UnityDependency.OnSceneUnloaded(Wrap(scene));
                };
                UnityDependency.sceneCount = delegate { return SceneManager.sceneCount; };
                UnityDependency.GetActiveScene = delegate { return Wrap(SceneManager.GetActiveScene()); };
                UnityDependency.GetSceneAt = delegate(int index) { return Wrap(SceneManager.GetSceneAt(index)); };
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

        static SceneCompat Wrap(Scene scene) {
            return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }

        static bool initialized = false;
    }
}

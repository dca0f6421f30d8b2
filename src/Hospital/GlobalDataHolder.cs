using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Flags that must outlive a scene load. IsCriticalErrorOccured is raised when the critical
    /// error alert is shown; from then on the game is not saved until it is loaded again, so a
    /// broken state does not overwrite the stored one. The first instance survives scene loads; a
    /// later copy destroys itself.
    /// </summary>
    public class GlobalDataHolder : MonoBehaviour
    {
        public static GlobalDataHolder instance;

        public bool IsCriticalErrorOccured;

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}

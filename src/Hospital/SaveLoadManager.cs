using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Saves the game when the application goes to the background or quits, so no progress since
    /// the last save is lost.
    /// </summary>
    public class SaveLoadManager : MonoBehaviour
    {
        private void OnEnable()
        {
            Application.quitting += SaveNow;
        }

        private void OnDisable()
        {
            Application.quitting -= SaveNow;
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                SaveNow();
            }
        }

        private void SaveNow()
        {
            if (SaveDynamoConnector.Instance != null)
            {
                SaveDynamoConnector.Instance.InstantSave(false);
            }
        }
    }
}

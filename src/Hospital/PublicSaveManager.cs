using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Keeps the player's public save (what friends and visitors see: spa name and level) in step
    /// with the game.
    /// </summary>
    public class PublicSaveManager
    {
        private static PublicSaveManager instance;

        public static PublicSaveManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PublicSaveManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Writes the current spa name and level into the player's public save, keeping the other
        /// values it holds; a player without one gets it created.
        /// </summary>
        public void UpdatePublicSave()
        {
            string saveID = CognitoEntry.saveID;
            if (string.IsNullOrEmpty(saveID) || AccountDynamoConnector.Instance == null)
            {
                Debug.LogWarning("Public save not updated: no save or connection yet.");
                return;
            }

            CacheManager.GetPublicSaveById(saveID, Write, ex =>
            {
                if (ex != null)
                {
                    Debug.LogWarning("Public save not read: " + ex.Message);
                }
                // A save with no public row yet (null ex) gets one; a read error still writes the
                // current values, which the server then keeps.
                Write(new PublicSaveModel() { SaveID = saveID });
            }, true);
        }

        private void Write(PublicSaveModel publicSave)
        {
            GameState state = GameState.Get();
            publicSave.Name = state.HospitalName;
            publicSave.Level = state.actualLevel;
            AccountDynamoConnector.Instance.PostPublicSave(publicSave, null, ex => Debug.LogWarning("Public save not written: " + ex.Message));
        }
    }
}

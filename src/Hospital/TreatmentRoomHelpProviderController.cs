using System;
using System.Collections.Generic;
using Hospital.TreatmentRoomHelpRequest;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The treatment help of the spa being visited: which of its patients have a help request open,
    /// and whether friends already donated everything asked for. The visited player's requests are
    /// read from the treatment help API, again when the last reading is older than the refresh
    /// interval or belongs to another spa.
    /// </summary>
    [Serializable]
    public class TreatmentRoomHelpProviderController
    {
        /// <summary>
        /// Seconds between two readings of the visited player's requests.
        /// </summary>
        private const float REFRESH_INTERVAL = 30f;

        private float nextRefreshTime;
        private string readSaveID;

        public bool CheckIsPatientHelpRequested(long patientID)
        {
            return GetRequest(patientID) != null;
        }

        public bool CheckIsPatientFullfiled(long patientID)
        {
            TreatmentHelpPackage request = GetRequest(patientID);
            return request != null && request.IsFulfilled();
        }

        private TreatmentHelpPackage GetRequest(long patientID)
        {
            BaseTreatmentHelpAPI api = ReferenceHolder.Get().treatmentHelpAPI;
            string saveID = SaveLoadController.SaveState != null ? SaveLoadController.SaveState.ID : null;
            if (api == null || string.IsNullOrEmpty(saveID))
            {
                return null;
            }
            if (Time.time >= nextRefreshTime || readSaveID != saveID)
            {
                nextRefreshTime = Time.time + REFRESH_INTERVAL;
                readSaveID = saveID;
                api.GetRequests(saveID, null, ex => Debug.LogWarning("Treatment help requests of " + saveID + " not read: " + (ex != null ? ex.Message : "unknown error")));
            }
            List<TreatmentHelpPackage> requests = api.GetLoadedRequests(saveID);
            return requests != null ? requests.Find(r => r.HelpID == patientID) : null;
        }
    }
}

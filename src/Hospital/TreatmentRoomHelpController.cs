using System;
using System.Collections.Generic;
using Hospital.TreatmentRoomHelpRequest;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The player's own treatment help: which patients have a help request open and what friends
    /// donated for them. The requests are read again from the treatment help API when the last
    /// reading is older than the refresh interval.
    /// </summary>
    [Serializable]
    public class TreatmentRoomHelpController
    {
        /// <summary>
        /// Seconds between two readings of the player's requests.
        /// </summary>
        private const float REFRESH_INTERVAL = 30f;

        private float nextRefreshTime;

        public bool IsHelpRequestForPatient(HospitalCharacterInfo patient)
        {
            return GetRequest(patient) != null;
        }

        /// <summary>
        /// The amount of each medicine friends donated for the patient; empty without a request.
        /// </summary>
        public Dictionary<MedicineRef, int> GetHelpedMedicinesForPatient(HospitalCharacterInfo patient)
        {
            TreatmentHelpPackage request = GetRequest(patient);
            return request != null ? request.GetDonatedMedicines() : new Dictionary<MedicineRef, int>();
        }

        private TreatmentHelpPackage GetRequest(HospitalCharacterInfo patient)
        {
            if (patient == null)
            {
                return null;
            }
            BaseTreatmentHelpAPI api = ReferenceHolder.Get().treatmentHelpAPI;
            string saveID = CognitoEntry.saveID;
            if (api == null || string.IsNullOrEmpty(saveID))
            {
                return null;
            }
            if (Time.time >= nextRefreshTime)
            {
                nextRefreshTime = Time.time + REFRESH_INTERVAL;
                api.GetRequests(saveID, null, ex => Debug.LogWarning("Treatment help requests not read: " + (ex != null ? ex.Message : "unknown error")));
            }
            List<TreatmentHelpPackage> requests = api.GetLoadedRequests(saveID);
            return requests != null ? requests.Find(r => r.HelpID == patient.ID) : null;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Hospital.TreatmentRoomHelpRequest
{
    /// <summary>
    /// Treatment help requests and the donations to them: a player asks friends for the medicines
    /// of a patient (AddRequest), friends donate (DoHelp), the owner reads them (GetRequests, then
    /// GetLoadedRequests) and removes a request when done (RemoveRequest).
    /// </summary>
    public abstract class BaseTreatmentHelpAPI : MonoBehaviour
    {
        public abstract void AddRequest(TreatmentHelpPackage package, OnSuccess onSuccess, OnFailure onFailure);

        public abstract void RemoveRequest(TreatmentHelpPackage package, OnSuccess onSuccess, OnFailure onFailure);

        public abstract void DoHelp(List<TreatmentHelpCure> cures, OnSuccess onSuccess, OnFailure onFailure);

        /// <summary>
        /// Reads the requests of a save, with their donations.
        /// </summary>
        public abstract void GetRequests(string saveID, OnSuccess onSuccess, OnFailure onFailure);

        /// <summary>
        /// The requests of a save as read last; null when they were never read.
        /// </summary>
        public abstract List<TreatmentHelpPackage> GetLoadedRequests(string saveID);
    }
}

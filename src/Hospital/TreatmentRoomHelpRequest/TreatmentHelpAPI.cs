/*
 * Keeps treatment help requests and donations in sync between the game and the server tables, with
 * a per-save cache of the last requests read. Every write goes through a connector taken from
 * GetConnector. When all of an operation's server answers are in, the cache for that save is
 * changed and listeners are notified. RemoveRequest and DoHelp send several writes at once and
 * gather their answers with AfterAll. Changes to the player's own save also update the
 * open-request flag in the public save. GetRequests replaces a save's cache entry, while the other
 * methods only edit entries that already exist.
 */
using System;
using System.Collections.Generic;
using Hospital.TreatmentRoomHelpRequest.Backend;
using UnityEngine;

namespace Hospital.TreatmentRoomHelpRequest
{
    /// <summary>
    /// Treatment help kept in the server's tables (through TreatmentHelpDynamoConnector): requests
    /// and donations are written there and read back per save, and the requests read last are kept
    /// per save. The player's public save tells friends whether a treatment request is open. Every
    /// change is announced through the treatment help notification center.
    /// </summary>
    public class TreatmentHelpAPI : BaseTreatmentHelpAPI
    {
        /// <summary>
        /// Requests per save id, filled only by GetRequests; saves never read have no entry, and
        /// the other methods then leave the cache alone.
        /// </summary>
        private readonly Dictionary<string, List<TreatmentHelpPackage>> loadedRequests = new Dictionary<string, List<TreatmentHelpPackage>>();

        public override void AddRequest(TreatmentHelpPackage package, OnSuccess onSuccess, OnFailure onFailure)
        {
            TreatmentHelpDynamoConnector connector = GetConnector(onFailure);
            if (connector == null)
            {
                return;
            }
            connector.PostHelpRequest(TreatmentRoomHelpMapper.Map(package), () =>
            {
                List<TreatmentHelpPackage> requests;
                // The cache is touched only if this save was read. An older copy with the same
                // HelpID is replaced, so posting a request again does not duplicate it.
                if (loadedRequests.TryGetValue(package.SaveID, out requests))
                {
                    requests.RemoveAll(r => r.HelpID == package.HelpID);
                    requests.Add(package);
                }
                OnRequestsChanged(package.SaveID);
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, ex => GlobalDelegatCaller.CallOnFailure(onFailure, ex));
        }

        /// <summary>
        /// Removes the request and the donations made to it.
        /// </summary>
        public override void RemoveRequest(TreatmentHelpPackage package, OnSuccess onSuccess, OnFailure onFailure)
        {
            TreatmentHelpDynamoConnector connector = GetConnector(onFailure);
            if (connector == null)
            {
                return;
            }
            // The donations to delete are the package's own plus any in the cached copy with an ID
            // not yet listed. If the package holds A and the cache holds A and B, both A and B are
            // deleted.
            List<TreatmentHelpCure> cures = new List<TreatmentHelpCure>(package.Cures);
            List<TreatmentHelpPackage> requests;
            if (loadedRequests.TryGetValue(package.SaveID, out requests))
            {
                TreatmentHelpPackage loaded = requests.Find(r => r.HelpID == package.HelpID);
                if (loaded != null)
                {
                    cures.AddRange(loaded.Cures.FindAll(c => !cures.Exists(k => k.ID == c.ID)));
                }
            }

            // The count is one request delete plus one helpers delete per donation. With two
            // donations, success waits for 3 answers.
            Action<Exception> done = AfterAll(cures.Count + 1, () =>
            {
                if (loadedRequests.TryGetValue(package.SaveID, out requests))
                {
                    // The cached request is dropped only after every delete succeeded; any failure
                    // leaves the cache as it was and reports the first error.
                    requests.RemoveAll(r => r.HelpID == package.HelpID);
                }
                OnRequestsChanged(package.SaveID);
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
            connector.DeleteHelpRequest(package.SaveID, package.HelpID, () => done(null), ex => done(ex));
            foreach (TreatmentHelpCure cure in cures)
            {
                connector.DeleteHelpers(package.SaveID, cure.ID, () => done(null), ex => done(ex));
            }
        }

        /// <summary>
        /// Writes the donations; each joins its request where that save's requests were read.
        /// </summary>
        public override void DoHelp(List<TreatmentHelpCure> cures, OnSuccess onSuccess, OnFailure onFailure)
        {
            TreatmentHelpDynamoConnector connector = GetConnector(onFailure);
            if (connector == null)
            {
                return;
            }
            // An empty or null list succeeds at once without writing; AfterAll with a count of 0
            // would never finish.
            if (cures == null || cures.Count == 0)
            {
                GlobalDelegatCaller.CallSucces(onSuccess);
                return;
            }

            // Each save id receiving donations is notified once, after all writes succeed, even
            // when several donations go to it.
            HashSet<string> saveIDs = new HashSet<string>();
            Action<Exception> done = AfterAll(cures.Count, () =>
            {
                foreach (string saveID in saveIDs)
                {
                    Notify(saveID);
                }
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
            foreach (TreatmentHelpCure cure in cures)
            {
                // Each callback keeps its own donation in a separate local variable.
                TreatmentHelpCure donated = cure;
                saveIDs.Add(donated.SaveID);
                connector.PostHelpInMedicine(TreatmentRoomHelpMapper.Map(donated), () =>
                {
                    List<TreatmentHelpPackage> requests;
                    // A donation belongs to the request whose HelpID equals its PatientID. A
                    // donation with the same ID is replaced, so the cache never holds it twice.
                    TreatmentHelpPackage package = loadedRequests.TryGetValue(donated.SaveID, out requests) ? requests.Find(r => r.HelpID == donated.PatientID) : null;
                    if (package != null)
                    {
                        package.Cures.RemoveAll(c => c.ID == donated.ID);
                        package.Cures.Add(donated);
                    }
                    done(null);
                }, ex => done(ex));
            }
        }

        /// <summary>
        /// The answer of each of count writes; once all have answered, onFailure gets the first error, or onAllDone runs.
        /// </summary>
        private static Action<Exception> AfterAll(int count, Action onAllDone, OnFailure onFailure)
        {
            // The counter and first error live in the closure and are shared by every call of the
            // returned action. With count 3 and answers null, ex1 and null, pending goes 2, 1, 0,
            // and onFailure gets ex1. Later errors are not reported, and calls beyond count do
            // nothing more once pending is below 1.
            int pending = count;
            Exception error = null;
            return ex =>
            {
                pending--;
                if (error == null)
                {
                    error = ex;
                }
                if (pending > 0)
                {
                    return;
                }
                if (error != null)
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, error);
                    return;
                }
                onAllDone();
            };
        }

        public override void GetRequests(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            TreatmentHelpDynamoConnector connector = GetConnector(onFailure);
            if (connector == null)
            {
                return;
            }
            // Requests are read first and donations second, then the mapper joins them; a failure
            // in either read leaves the cache unchanged.
            connector.GetHelpRequests(saveID, packages =>
            {
                connector.GetHelpers(saveID, cures =>
                {
                    // The mapper hands back a list it reuses, so the result is copied.
                    loadedRequests[saveID] = new List<TreatmentHelpPackage>(TreatmentRoomHelpMapper.Map(packages, cures));
                    Notify(saveID);
                    GlobalDelegatCaller.CallSucces(onSuccess);
                }, ex => GlobalDelegatCaller.CallOnFailure(onFailure, ex));
            }, ex => GlobalDelegatCaller.CallOnFailure(onFailure, ex));
        }

        public override List<TreatmentHelpPackage> GetLoadedRequests(string saveID)
        {
            List<TreatmentHelpPackage> requests;
            // The cached list itself is returned, so changes to it change the cache. Null means
            // the save was never read or saveID is null, which a Dictionary lookup would not
            // accept.
            return saveID != null && loadedRequests.TryGetValue(saveID, out requests) ? requests : null;
        }

        /// <summary>
        /// Writes the stored requests and donations of a save to the log, as the tables hold them.
        /// </summary>
        public void TestGetRequestsFromAWS(string saveID)
        {
            TreatmentHelpDynamoConnector connector = GetConnector(null);
            if (connector == null)
            {
                return;
            }
            connector.GetHelpRequests(saveID, packages =>
            {
                connector.GetHelpers(saveID, cures =>
                {
                    foreach (TreatmentHelpPackage package in TreatmentRoomHelpMapper.Map(packages, cures))
                    {
                        Debug.Log("Treatment help request of " + package.SaveID + " for patient " + package.HelpID + ": "
                            + TreatmentRoomHelpMapper.StringifyMedicinesAmount(package.MedicinesGoals) + " asked, " + package.Cures.Count
                            + " donations, " + (package.IsFulfilled() ? "fulfilled" : "open"));
                    }
                }, ex => Debug.LogError("Treatment help donations of " + saveID + " not read: " + ex.Message));
            }, ex => Debug.LogError("Treatment help requests of " + saveID + " not read: " + ex.Message));
        }

        /// <summary>
        /// Announces the change; for the player's own requests the public save also tells whether
        /// one is open.
        /// </summary>
        private void OnRequestsChanged(string saveID)
        {
            // The public flag is kept only for the player's own save. Other saves are just
            // announced.
            if (saveID == CognitoEntry.saveID)
            {
                List<TreatmentHelpPackage> requests = GetLoadedRequests(saveID);
                if (requests != null)
                {
                    UpdatePublicSave(saveID, requests.Count > 0);
                }
                else
                {
                    // If the own save was never read, it is read first; GetRequests then fills the
                    // cache, so the count after it is not null. A failed read is ignored here.
                    GetRequests(saveID, () => UpdatePublicSave(saveID, GetLoadedRequests(saveID).Count > 0), null);
                }
            }
            Notify(saveID);
        }

        private static void UpdatePublicSave(string saveID, bool isAnyRequestOpen)
        {
            CacheManager.GetPublicSaveById(saveID, publicSave =>
            {
                // The public save is written only when the flag really changes and the account
                // connector exists, which avoids needless writes.
                if (publicSave.TreatmentHelpRequest == isAnyRequestOpen || AccountDynamoConnector.Instance == null)
                {
                    return;
                }
                publicSave.TreatmentHelpRequest = isAnyRequestOpen;
                AccountDynamoConnector.Instance.PostPublicSave(publicSave, null, ex => Debug.LogWarning("Public save not written: " + ex.Message));
            }, ex =>
            {
                Debug.LogWarning("Treatment help flag not updated: " + (ex != null ? ex.Message : "no public save"));
            }, true);
        }

        private static void Notify(string saveID)
        {
            // Announcing is skipped when no holder or notification center exists, for example
            // outside the hospital scene.
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && holder.treatmentHelpNotificationCenter != null)
            {
                holder.treatmentHelpNotificationCenter.NotifyRequestsChanged(saveID);
            }
        }

        private static TreatmentHelpDynamoConnector GetConnector(OnFailure onFailure)
        {
            // A missing connector is reported to onFailure, and null is returned so the caller
            // stops before doing any work.
            TreatmentHelpDynamoConnector connector = TreatmentHelpDynamoConnector.Instance;
            if (connector == null)
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No connection for treatment help"));
            }
            return connector;
        }
    }
}

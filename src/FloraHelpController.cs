/*
 * Tracks flora production machines by ID and applies help requests fetched from
 * HelpDynamoConnector to them. Init picks which requests to load by visiting mode: the player's
 * own, or those of the visited save. The two callbacks find machines only in the dictionary kept
 * by AddMachine and RemoveMachine, so a request for an unregistered machine changes no machine.
 * Own helped requests seed the machine, show the helper badge, delete the request and record the
 * helper, while pending ones keep a recheck callback bound on PlantationManager. Foreign requests
 * mark machines helped or badged and update a cache entry for the visited save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hospital;
public class FloraHelpController : MonoBehaviour
{
    /// <summary>
    /// Reset to false by Init and set only by OnPersonalHelpGet, to whether any own request is
    /// still unhelped; the foreign path never writes it.
    /// </summary>
    public static bool HasAnyHelpRequest;

    /// <summary>
    /// Keyed by machine ID, which help requests refer to through PlaceID parsed as a long.
    /// </summary>
    private Dictionary<long, FloraProductionMachine> floraProductionMachineList = new Dictionary<long, FloraProductionMachine>();

    public void Init()
    {
        HasAnyHelpRequest = false;
        if (!HospitalAreasMapController.Map.VisitingMode)
        {
            Hospital.HelpDynamoConnector.Instance.GetMyRequests(OnPersonalHelpGet);
        }
        else
        {
            Hospital.HelpDynamoConnector.Instance.GetUserRequests(SaveLoadController.SaveState.ID, OnForeignHelpGet);
        }
    }
    /// <summary>
    /// A machine whose ID is already present is ignored, so the first registered instance for an ID
    /// stays.
    /// </summary>
    public void AddMachine(FloraProductionMachine machine) { if (!floraProductionMachineList.ContainsKey(machine.ID)) { floraProductionMachineList.Add(machine.ID, machine); } }
    public void RemoveMachine(FloraProductionMachine machine) { if (floraProductionMachineList.ContainsKey(machine.ID)) { floraProductionMachineList.Remove(machine.ID); } }

    #region personal help

    /// <summary>
    /// Walks the player's own requests, applying helped ones and noting whether any remain
    /// unhelped, then uses that to bind or unbind the PlantationManager recheck.
    /// </summary>
    void OnPersonalHelpGet(List<Hospital.HelpRequest> requests)
    {
        Debug.Log("Sprawdzam patche");
        bool isAnyRequestPending = false;
        foreach (Hospital.HelpRequest request in requests)
        {
            if (request.helped)
            {
                // PlaceID must be a numeric string; long.Parse throws on anything else and ends
                // the loop.
                long targetedID = long.Parse(request.PlaceID);
                FloraProductionMachine targedMachine = GetFloraWithID(targetedID);
                if (targedMachine != null)
                {
                    targedMachine.SeedByHelp();
                    targedMachine.ShowPlayerHelpBadge(request.user.Name, request.user.Level, request.user.FacebookID, request.user.SaveID);
                    // The request is deleted only when its machine is registered, but the helper
                    // below is recorded either way.
                    DeleteHelpRequest(request.PlaceID);
                }
                // Kept separate so a failure while recording the helper is logged and the
                // remaining requests are still handled.
                try
                {
                    LastHelpersProvider.Instance.AddLastHelper(request.ByWhom);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                isAnyRequestPending = true;
            }
        }
        // With two requests, one helped and one not, pending is true and the callback is bound
        // unless a refresh already runs; the callback calls this method again, so every refresh
        // repeats this decision until nothing is pending.
        if (isAnyRequestPending && !PlantationManager.Instance.isRefreshing())
        {
            PlantationManager.Instance.bindCheckingForHelpCallback(CognitoEntry.saveID, (x) => { OnPersonalHelpGet(x); }, (ex) => { Debug.LogWarning(ex.Message); }); 
        }
        else if(!isAnyRequestPending && PlantationManager.Instance.isRefreshing())
        {
            PlantationManager.Instance.unbindAllCallbacks();
        }
        HasAnyHelpRequest = isAnyRequestPending;
    }

    #endregion

    #region foreign help

    void OnForeignHelpGet(List<Hospital.HelpRequest> requests)
    {
        bool isAnyRequestPending = false;
        // An empty or null response still writes false to the cache in visiting mode before
        // returning.
        if (requests == null || requests.Count == 0)
        {
            if (HospitalAreasMapController.Map.VisitingMode)
            {
                CacheManager.UpdatePlantationHelpRequest(SaveLoadController.SaveState.ID, isAnyRequestPending);
            }
            return;
        }
        // Brings machine states in line with the requests before badges are set.
        CheckRequestsAmmountComapredToSaveStatus(requests);
        foreach (Hospital.HelpRequest request in requests)
        {
            Debug.Log(request.PlaceID + " " + request.helped);
            long targetedID = long.Parse(request.PlaceID);
            FloraProductionMachine targedMachine = GetFloraWithID(targetedID);
            if (request.helped)
            {
                if (targedMachine != null)
                    targedMachine.SeedByHelp();
            }
            else
            {
                isAnyRequestPending = true;
                if (targedMachine != null)
                    targedMachine.SetHelpBadge(true);
            }
        }

        if (HospitalAreasMapController.Map.VisitingMode)
        {
            CacheManager.UpdatePlantationHelpRequest(SaveLoadController.SaveState.ID, isAnyRequestPending);
        }
    }

    void DeleteHelpRequest(string placeID)
    {
        Hospital.HelpDynamoConnector.Instance.DeleteHelpRequest(placeID,
            new Hospital.HelpDynamoConnector.OnSuccessAction(() => { Debug.Log("Success HelpRequest Deletion"); }),
            new Hospital.HelpDynamoConnector.OnFailure((ex) => { Debug.LogError(ex.Message); }));
    }
        
    /// <summary>
    /// Collects machines in waitingForHelp and, if their count equals the number of requests,
    /// stops, since only counts are compared. Otherwise each request removes its machine from that
    /// set, or puts a registered machine not yet waiting into the waiting state. Example: three
    /// requests and two waiting machines pass the count check, and the third request's machine, if
    /// registered, is switched to waiting.
    /// </summary>
    void CheckRequestsAmmountComapredToSaveStatus( List<HelpRequest> requests)
    {
        Dictionary<long, FloraProductionMachine> machines = new Dictionary<long, FloraProductionMachine>();
        foreach (KeyValuePair<long, FloraProductionMachine> kvp in floraProductionMachineList)
        {
            if(kvp.Value.FloraState == FloraProductionState.waitingForHelp)
            {
                machines.Add(kvp.Key, kvp.Value);
            }
        }
        if (machines.Count == requests.Count)
            return;
        foreach (Hospital.HelpRequest request in requests)
        {
            long targetedID = long.Parse(request.PlaceID);
            if (machines.ContainsKey(targetedID))
                machines.Remove(targetedID);
            else if(floraProductionMachineList.ContainsKey(targetedID))
            {
                floraProductionMachineList[targetedID].SetWaitingForHelpState();
            }
        }
    }

    #endregion

    #region helpers
    /// <summary>
    /// Returns null for an unknown ID, which every caller checks before using the machine.
    /// </summary>
    FloraProductionMachine GetFloraWithID(long ID)
    {
        if (floraProductionMachineList.ContainsKey(ID))
            return floraProductionMachineList[ID];
        return null;
    }

    #endregion
}

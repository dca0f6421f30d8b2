using System;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

/// <summary>
/// Runs the clients of the spa: which clients a treatment room can take, sending a client to a
/// treatment room's queue, letting a client go (freeing its relax hut bed) and the rewards a
/// premium client still has to give. It also drives the client waves: when the home spa is
/// loaded it restores the lobby's wave clients and starts the wave loop, a finished treatment
/// moves the room's wave reward on, and once no wave client still waits to be sent to a room,
/// that room's next wave is opened.
/// </summary>
public class ClientController : MonoBehaviour
{
    public delegate void ClientRefreshHandler(HospitalCharacterInfo client);
    public delegate void ClientDischargeHandler(HospitalCharacterInfo client, int bedID);
    public delegate void DiagEnterHandler(DiagRoomType diagRoomType);
    public delegate void ClientWaveSpawnedHandler(DiagRoomType diagRoomType, int amount, int waveNumber);

    /// <summary>
    /// A client changed (sent, treated, its reward collected, let go): cards showing it redraw.
    /// </summary>
    public event ClientRefreshHandler OnClientRefresh;

    /// <summary>
    /// A client left the spa; bedID is the bed it had, -1 for a client without a hut.
    /// </summary>
    public event ClientDischargeHandler OnClientDischarge;

    /// <summary>
    /// A client walked into a treatment room of the type.
    /// </summary>
    public event DiagEnterHandler OnDiagEnter;

    public event ClientWaveSpawnedHandler OnClientWaveSucessfullySpawned;

    private bool lobbyLoaded;

    private void OnEnable()
    {
        NotificationCenter.Instance.HomeInitilalized.Notification -= OnHomeInitialized;
        NotificationCenter.Instance.HomeInitilalized.Notification += OnHomeInitialized;
        NotificationCenter.Instance.DiagnoseEneded.Notification -= OnDiagnoseEnded;
        NotificationCenter.Instance.DiagnoseEneded.Notification += OnDiagnoseEnded;
    }

    private void OnDisable()
    {
        NotificationCenter.Instance.HomeInitilalized.Notification -= OnHomeInitialized;
        NotificationCenter.Instance.DiagnoseEneded.Notification -= OnDiagnoseEnded;
    }

    #region Loading and waves

    /// <summary>
    /// The home spa is loaded: the wave clients waiting in the lobby come back from the save
    /// (which also reopens each room's wave when it may open) and the wave loop starts.
    /// </summary>
    private void OnHomeInitialized(BaseNotificationEventArgs eventArgs)
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || HospitalAreasMapController.Map == null || HospitalAreasMapController.Map.VisitingMode)
        {
            return;
        }
        // The queues of the map that was shown before are dropped; the clients of this map
        // take their places again as they load.
        HospitalDataHolder.Instance.ClearQueues();
        if (lobbyLoaded)
        {
            foreach (BaseHospitalRoomPatientAI client in GetLobbyClients())
            {
                client.RequeueAfterReload();
            }
        }
        if (!lobbyLoaded && holder.LobbySpawner != null && holder.LobbySpawner.Clients != null && holder.clientWaveController != null)
        {
            // Only the first load of the home spa brings the lobby back from the save; coming
            // back home later finds the lobby's clients still there.
            lobbyLoaded = true;
            // The lobby subscribes to the wave spawns again as it loads; the old subscription goes.
            holder.clientWaveController.onWaveSpawn = null;
            Save save = SaveLoadController.SaveState;
            holder.LobbySpawner.LoadFromString(save != null ? save.LobbyPatients : string.Empty);
        }
        if (holder.clientWaveController != null)
        {
            holder.clientWaveController.Initialize(false);
        }
    }

    /// <summary>
    /// A treatment ended: the room's wave reward moves one step on, and the room's next wave
    /// opens when no wave client still waits to be sent there.
    /// </summary>
    private void OnDiagnoseEnded(PatientCardOpenedEventArgs eventArgs)
    {
        if (eventArgs == null || eventArgs.info == null)
        {
            return;
        }
        BaseHospitalRoomPatientAI ai = eventArgs.info.GetComponent<BaseHospitalRoomPatientAI>();
        DiagnosticRoom room = ai != null ? ai.GetSentToRoom() : null;
        if (room != null)
        {
            ClientWaveController waves = ReferenceHolder.Get().clientWaveController;
            waves.IncrementCurrentRewardStep(room.RoomType, eventArgs.info.GetClientWaveType() == ClientWaveType.Premium);
            TryOpenWave(room.RoomType);
        }
        InvokeClientCardRefresh(eventArgs.info);
    }

    private void TryOpenWave(DiagRoomType diagRoomType)
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || holder.clientWaveController == null)
        {
            return;
        }
        holder.clientWaveController.OpenWaveIfAllConditionAreFullfiled(diagRoomType, IsTutorialWave(diagRoomType));
    }

    private static bool IsTutorialWave(DiagRoomType diagRoomType)
    {
        TutorialController_MBF tutorial = TutorialController_MBF.Instance;
        return tutorial != null && tutorial.Database != null && tutorial.Database.isTutorialWave(diagRoomType, ClientWaveSynchronizer.Instance.GetWaveNumber(diagRoomType));
    }

    /// <summary>
    /// True while a wave client of the room still waits to be sent to it; for a tutorial wave,
    /// also while one waits in the room's queue.
    /// </summary>
    public bool HasAnyClientNeedToBeSendToDiag(DiagRoomType diagRoomType, bool isTutorial)
    {
        foreach (BaseHospitalRoomPatientAI client in GetLobbyClients())
        {
            HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
            if (info.GetClientWaveType() != diagRoomType)
            {
                continue;
            }
            DiagnoseStage stage = info.GetDiagnosisStateForDiagRoomType(diagRoomType);
            if (stage == DiagnoseStage.Diagnose || (isTutorial && stage == DiagnoseStage.InQueue))
            {
                return true;
            }
        }
        return false;
    }

    public void InvokeOnClientWaveSucessfullySpawned(DiagRoomType diagRoomType, int amount, int waveNumber)
    {
        if (OnClientWaveSucessfullySpawned != null)
        {
            OnClientWaveSucessfullySpawned(diagRoomType, amount, waveNumber);
        }
    }

    public void InvokeOnDiagEnter(DiagRoomType diagRoomType)
    {
        if (OnDiagEnter != null)
        {
            OnDiagEnter(diagRoomType);
        }
    }

    /// <summary>
    /// Tells every card showing clients that this one changed. A card that fails to redraw does
    /// not keep the others from hearing it.
    /// </summary>
    public void InvokeClientCardRefresh(HospitalCharacterInfo info)
    {
        if (OnClientRefresh == null)
        {
            return;
        }
        foreach (Delegate handler in OnClientRefresh.GetInvocationList())
        {
            try
            {
                ((ClientRefreshHandler)handler)(info);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    #endregion

    #region Clients of the rooms

    /// <summary>
    /// True while a client with the id is in the spa.
    /// </summary>
    public bool IsClientWithIDExist(long clientID)
    {
        List<HospitalCharacterInfo> clients = new List<HospitalCharacterInfo>(FindObjectsOfType<HospitalCharacterInfo>());
        foreach (BaseHospitalRoomPatientAI lobbyClient in GetLobbyClients())
        {
            // Wave clients wait hidden in the lobby, where FindObjectsOfType does not see them.
            clients.Add(lobbyClient.GetHospitalCharacterInfo());
        }
        foreach (HospitalCharacterInfo info in clients)
        {
            if (info != null && !info.isEmpty && info.ID == clientID)
            {
                BaseHospitalRoomPatientAI ai = info.GetComponent<BaseHospitalRoomPatientAI>();
                if (ai == null || !ai.IsGoingHome())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The clients the treatment room can be given: the wave clients of its type waiting in the
    /// lobby, then the premium clients in the relax huts whose pack has that treatment still to
    /// do (with includeTreated, also those whose treatment there is done).
    /// </summary>
    public List<IDiagnosePatient> GetAvailableClients(DiagRoomType diagRoomType, bool includeTreated = true)
    {
        List<IDiagnosePatient> clients = new List<IDiagnosePatient>();
        foreach (BaseHospitalRoomPatientAI client in GetLobbyClients())
        {
            HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
            if (info.GetClientWaveType() == diagRoomType && info.GetDiagnosisStateForDiagRoomType(diagRoomType) == DiagnoseStage.Diagnose && !client.IsGoingHome())
            {
                clients.Add(client);
            }
        }

        HospitalBedSystem beds = HospitalAreasMapController.Map != null ? HospitalAreasMapController.Map.hospitalBedSystem : null;
        if (beds != null && beds.Beds != null)
        {
            foreach (HospitalBed bed in beds.Beds)
            {
                BaseHospitalRoomPatientAI client = bed != null && bed.patient != null ? bed.patient as BaseHospitalRoomPatientAI : null;
                if (client == null || client.IsGoingHome() || clients.Contains(client))
                {
                    continue;
                }
                HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
                if (info == null || info.BeautyPack == null)
                {
                    continue;
                }
                DiagnoseStage stage = info.GetDiagnosisStateForDiagRoomType(diagRoomType);
                if (stage == DiagnoseStage.Diagnose || (includeTreated && stage == DiagnoseStage.Healed))
                {
                    clients.Add(client);
                }
            }
        }
        return clients;
    }

    /// <summary>
    /// The client may go to the treatment's room: the treatment is still to be done, the room is
    /// on the map, and the client is not leaving, waiting in a queue or being treated.
    /// </summary>
    public bool CanSendToBeautyRoom(IDiagnosePatient patient, BeautyPackElement beautyPackElement)
    {
        if (patient == null || beautyPackElement == null || beautyPackElement.diagnoseStage != DiagnoseStage.Diagnose)
        {
            return false;
        }
        if (!HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
        {
            return false;
        }
        BaseHospitalRoomPatientAI ai = patient as BaseHospitalRoomPatientAI;
        if (ai != null && ai.IsGoingHome())
        {
            return false;
        }
        return !HospitalDataHolder.Instance.QueueContainsPatient(patient) && HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient) == null;
    }

    /// <summary>
    /// The client joins the queue of the treatment's room (its cosmetics were taken by the
    /// caller): the treatment waits there, the client goes to the room (a premium client waits
    /// in its bed until the room takes it), and the room's next wave may open.
    /// </summary>
    public void SendClientToBeautyRoom(HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
    {
        if (info == null || beautyPackElement == null)
        {
            return;
        }
        BaseHospitalRoomPatientAI patient = info.GetComponent<BaseHospitalRoomPatientAI>();
        DiagnosticRoom room = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);
        if (patient == null || room == null)
        {
            Debug.LogError("SendClientToBeautyRoom: no client or no " + beautyPackElement.DiagRoom + " room");
            return;
        }
        if (!HospitalDataHolder.Instance.AddPatientToQueue(beautyPackElement.DiagRoom, patient))
        {
            return;
        }

        beautyPackElement.diagnoseStage = DiagnoseStage.InQueue;
        if (info.BeautyPack != null)
        {
            info.BeautyPack.RemoveSpecifiedPackMedicineBadgeHintData(beautyPackElement.DiagRoom);
            info.SetMedicineBadgeHintData(true);
        }
        patient.WaitForDiagRoom(room);
        info.WasPatientCardSeenAfterBeautyPackChange = false;

        room.InvokeOnQueueRefresh();
        InvokeClientCardRefresh(info);
        BadgeNotificationCenter.onBadgeRefreshDemand();
        if (info.GetClientWaveType() == beautyPackElement.DiagRoom)
        {
            TryOpenWave(beautyPackElement.DiagRoom);
        }
    }

    /// <summary>
    /// Ends the client's current treatment now (the room charges the diamonds).
    /// </summary>
    public void SpeedUpHealingClientInBeautyRoom(IDiagnosePatient patient, DiagnosticRoom room)
    {
        if (patient == null || room == null || room.currentPatient != patient)
        {
            return;
        }
        room.HealNow(false);
        InvokeClientCardRefresh(patient.GetHospitalCharacterInfo());
    }

    /// <summary>
    /// The client leaves the spa. A premium client frees its hut's bed: as discharged (the
    /// longer wait before the next client) when it leaves with treatments left, as served
    /// otherwise; the boat docked for it drives out. A client still waiting in a queue leaves it.
    /// </summary>
    public void DeclineClient(HospitalCharacterInfo info, bool isDischarge = true, bool removeFromBed = true, bool isAutoDiscard = false)
    {
        if (info == null)
        {
            return;
        }
        BaseHospitalRoomPatientAI patient = info.GetComponent<BaseHospitalRoomPatientAI>();
        if (patient == null || patient.IsGoingHome())
        {
            return;
        }
        bool discharged = isDischarge && info.BeautyPack != null && !info.HasCompletedAllBeautyPackElements();
        int bedID = patient.GetBedID();
        HospitalRoom hut = patient.GetRoom();

        if (info.BeautyPack != null)
        {
            info.BeautyPack.RemoveAllMedicineBadgeHintData();
        }
        if (hut != null && removeFromBed)
        {
            patient.FreePatient(discharged);
            ReferenceHolder.Get().boatsController.DeclineClientByBoat(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
        }
        else
        {
            patient.LeaveSpa(!discharged);
        }
        if (isAutoDiscard)
        {
            Debug.Log("Client " + info.Name + " left its hut when its waiting time ran out");
        }

        if (OnClientDischarge != null)
        {
            OnClientDischarge(info, bedID);
        }
        InvokeClientCardRefresh(info);
        BadgeNotificationCenter.onBadgeRefreshDemand();
        DiagRoomType waveType = info.GetClientWaveType();
        if (waveType != DiagRoomType.Default && waveType != DiagRoomType.None)
        {
            TryOpenWave(waveType);
        }
    }

    #endregion

    #region Premium client rewards

    /// <summary>
    /// isPackCompleted: every treatment of the client's pack is done (a client like that is not
    /// let go when its waiting time runs out). isRewardAvailable: a treatment's reward is still
    /// to be collected.
    /// </summary>
    public void CheckRewardsAvailable(HospitalCharacterInfo info, out bool isPackCompleted, out bool isRewardAvailable)
    {
        isPackCompleted = false;
        isRewardAvailable = false;
        if (info == null || info.BeautyPack == null)
        {
            return;
        }
        isPackCompleted = info.HasCompletedAllBeautyPackElements();
        foreach (BeautyPackElement element in info.BeautyPack.GetAllBeautyPackElements())
        {
            if (!element.IsRewardCollected)
            {
                isRewardAvailable = true;
                break;
            }
        }
    }

    /// <summary>
    /// A done treatment's reward is still to be collected.
    /// </summary>
    public bool HasUncollectedLastReward(HospitalCharacterInfo info)
    {
        if (info == null || info.BeautyPack == null)
        {
            return false;
        }
        foreach (BeautyPackElement element in info.BeautyPack.GetAllBeautyPackElements())
        {
            if (element.diagnoseStage == DiagnoseStage.Healed && !element.IsRewardCollected)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every treatment of the pack is done and its reward collected.
    /// </summary>
    public bool HasCollectedLastReward(HospitalCharacterInfo info)
    {
        return info != null && info.HasCompletedAllBeautyPackElements() && !HasUncollectedLastReward(info);
    }

    #endregion

    /// <summary>
    /// The wave clients in the lobby, in the order they came.
    /// </summary>
    private static List<BaseHospitalRoomPatientAI> GetLobbyClients()
    {
        List<BaseHospitalRoomPatientAI> clients = new List<BaseHospitalRoomPatientAI>();
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || holder.LobbySpawner == null || holder.LobbySpawner.Clients == null)
        {
            return clients;
        }
        foreach (ClientQueue entry in holder.LobbySpawner.Clients)
        {
            BaseHospitalRoomPatientAI client = entry.patient as BaseHospitalRoomPatientAI;
            if (client != null && client.GetHospitalCharacterInfo() != null && client.GetHospitalCharacterInfo().BeautyPack != null)
            {
                clients.Add(client);
            }
        }
        return clients;
    }
}

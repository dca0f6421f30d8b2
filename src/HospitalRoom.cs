/*
 * Runs a relax hut's clients and its bed. Clients sit in a linked list that drops any entry whose
 * Unity object was destroyed or that now reports another room. The bed lives on a
 * HospitalBedController, found on or added to the model when the hut goes on the map. While no bed
 * is registered, the bed's state and spawn timers are held in three saved fields, which are copied
 * into the bed when it joins the bed system. Loading reads the bed part of the save first and the
 * client part next; saving writes the live bed's values when there is a bed, else the held ones.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BadgeSystem;
using Hospital;
using Hospital.Story.Actions;
using UnityEngine;

/// <summary>
/// A relax hut: a premium client arrives by boat, lies in the hut's bed while its treatments go
/// on in the treatment rooms, and leaves. The bed and its spawn wait are run by the bed system;
/// the hut keeps its clients and hands them to the bed. Saved as
/// "base;bedState!secondsToNextClient!spawnWait;client?client" (each client in its own saved
/// form, "info^look").
/// </summary>
public class HospitalRoom : RotatableObject
{
    /// <summary>
    /// Splits the three bed values (state, seconds left, full wait) inside the save's second ';'
    /// field.
    /// </summary>
    private const char DATA_SEPARATOR = '!';
    /// <summary>
    /// Joins the clients in the save's third field, with no separator after the last one.
    /// </summary>
    private const char PATIENT_SEPARATOR = '?';
    /// <summary>
    /// LoadPatients splits a client entry at the first '^' into its info and its look.
    /// </summary>
    private const char PATIENT_LOOK_SEPARATOR = '^';

    /// <summary>
    /// The raw list; GetPatient and SetPersonToBed add to it without pruning, so readers should go
    /// through patientList.
    /// </summary>
    private readonly LinkedList<IHospitalPatient> patients = new LinkedList<IHospitalPatient>();
    private HospitalBedController bedController;
    /// <summary>
    /// These three hold the bed's values while no bed is registered: ReadBedData or RemoveFromMap
    /// fill them, RegisterBed copies them in, EmulateTime counts them down and SaveToString writes
    /// them when Bed is null.
    /// </summary>
    private HospitalBed.BedStatus savedBedState = HospitalBed.BedStatus.WaitForPatient;
    private float savedTimeLeftTillNextSpawn;
    private float savedTimeTillNextSpawn;

    /// <summary>
    /// The clients of the hut; clients that left it are dropped.
    /// </summary>
    public LinkedList<IHospitalPatient> patientList
    {
        get
        {
            LinkedListNode<IHospitalPatient> node = patients.First;
            while (node != null)
            {
                // The next node is taken before any removal, because a removed node no longer
                // links to the rest of the list.
                LinkedListNode<IHospitalPatient> next = node.Next;
                Object patientObject = node.Value as Object;
                // The middle test catches a destroyed Unity object: the C# reference is still set,
                // but Unity's == reports it equal to null.
                if (node.Value == null || (patientObject != null && patientObject == null) || node.Value.GetRoom() != this)
                {
                    patients.Remove(node);
                }
                node = next;
            }
            return patients;
        }
    }

    /// <summary>
    /// The hut's bed entry in the bed system.
    /// </summary>
    private HospitalBed Bed
    {
        get { return bedController != null ? bedController.bed : null; }
    }

    /// <summary>
    /// A new client may be called: the hut works, is not visited and its bed is free.
    /// </summary>
    public bool CanSpawnpatientInRoom()
    {
        // patientList prunes before counting, so a client that was destroyed or moved leaves the
        // hut free for a new one.
        return state == State.working && !visitingMode && patientList.Count == 0;
    }

    /// <summary>
    /// The boat its clients come by, or null when its info names none.
    /// </summary>
    public BoatsController.BoatType? GetRoomBoatType()
    {
        HospitalRoomInfo roomInfo = GetRoomInfo() as HospitalRoomInfo;
        if (roomInfo == null)
        {
            return null;
        }
        return roomInfo.boatType;
    }

    /// <summary>
    /// Brings a new client for the hut from the reception (the boat has docked).
    /// </summary>
    public virtual IHospitalPatient GetPatient(BoatsController.BoatType boatType)
    {
        IHospitalPatient patient = ReferenceHolder.Get().ReceptionSpawner.GetPatientFromReception(Tag, boatType);
        // The Contains check keeps a client from being listed twice if the spawner hands back one
        // the hut already holds.
        if (patient != null && !patients.Contains(patient))
        {
            patients.AddLast(patient);
        }
        return patient;
    }

    /// <summary>
    /// The client takes the hut's bed.
    /// </summary>
    public void SetPersonToBed(IHospitalPatient patient)
    {
        if (patient == null)
        {
            return;
        }
        if (!patients.Contains(patient))
        {
            patients.AddLast(patient);
        }
        HospitalAreasMapController.Map.hospitalBedSystem.SetPatientInBed(this, patient as IDiagnosePatient);
        // Each seating reports one SERVE action for this hut's tag to the story system, then
        // refreshes the badges.
        StoryNotificationCenter.Instance.clientActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.SERVE, StoryAction.StoryActionSubject.RELAX_ROOM, 1, Tag));
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    /// <summary>
    /// Seconds until the bed calls its next client; 0 when it is not waiting.
    /// </summary>
    public int GetTimeToNextClientSpawn()
    {
        HospitalBed bed = Bed;
        if (bed == null || bed.BedState != HospitalBed.BedStatus.WaitForPatientSpawn)
        {
            return 0;
        }
        // The cast truncates: 12.7 seconds left shows as 12, and a negative timer shows as 0.
        return Mathf.Max(0, (int)bed.bedTimeLeftTillNextSpawn);
    }

    /// <summary>
    /// A client that left the hut leaves something on it for the player (its notes when it was
    /// discarded).
    /// </summary>
    public void SpawnClientCollectable(IHospitalPatient patient, CollectableData.CollectableType type)
    {
        // One collectable is added even when patient is null; only the removal depends on the
        // client.
        AddCollectable(new CollectableData(type, 1, EconomySource.Treatment));
        if (patient != null)
        {
            patients.Remove(patient);
        }
    }

    #region Map and bed

    protected override void AddToMap(bool addWithoutValidation = false)
    {
        base.AddToMap(addWithoutValidation);
        GameObject model = GetActualGameObject();
        // An existing controller and bed are reused, so a bed kept on the model across a re-add
        // keeps its object and values.
        bedController = model.GetComponent<HospitalBedController>();
        if (bedController == null)
        {
            bedController = model.AddComponent<HospitalBedController>();
        }
        if (bedController.bed == null)
        {
            bedController.bed = new HospitalBed();
        }
        Transform bedTransform = model.transform.Find("Bed");
        // A child named "Bed" anchors the bed; without one, the whole model is used.
        bedController.bed.bed = bedTransform != null ? bedTransform.gameObject : model;
        bedController.bed.room = this;
        // Only a working hut is registered with the bed system here; otherwise the bed exists but
        // its values stay in the saved fields.
        if (state == State.working)
        {
            RegisterBed();
        }
    }

    private void RegisterBed()
    {
        HospitalBed bed = Bed;
        // When the map or the bed system is not ready yet, the bed is left unregistered and the
        // saved fields are not applied.
        if (bed == null || HospitalAreasMapController.Map == null || HospitalAreasMapController.Map.hospitalBedSystem == null)
        {
            return;
        }
        // The state and timers are set before AddBedsToController, so the bed system receives the
        // restored values.
        bed.BedState = savedBedState;
        bed.bedTimeLeftTillNextSpawn = savedTimeLeftTillNextSpawn;
        bed.bedTimeTillNextSpawn = savedTimeTillNextSpawn;
        HospitalAreasMapController.Map.hospitalBedSystem.AddBedsToController(bed, this);
    }

    protected override void RemoveFromMap()
    {
        HospitalBed bed = Bed;
        if (bed != null)
        {
            // These are copied before base.RemoveFromMap and before the controller is cleared, so
            // a later save or re-add keeps a running spawn wait.
            savedBedState = bed.BedState;
            savedTimeLeftTillNextSpawn = bed.bedTimeLeftTillNextSpawn;
            savedTimeTillNextSpawn = bed.bedTimeTillNextSpawn;
        }
        base.RemoveFromMap();
        bedController = null;
    }

    protected override void OnClickWaitForUser()
    {
        base.OnClickWaitForUser();
        GrantBuildExperience();
    }

    /// <summary>
    /// Message 1 carries the seconds the game spent away; they are applied to the timers.
    /// </summary>
    public override void Notify(int id, object parameters = null)
    {
        base.Notify(id, parameters);
        // Any other id, or a parameter that is not a float, reaches only the base.
        if (id == 1 && parameters is float)
        {
            EmulateTime((float)parameters);
        }
    }

    public override void EmulateTime(float time)
    {
        base.EmulateTime(time);
        // Zero or negative time changes no timer.
        if (time <= 0)
        {
            return;
        }
        HospitalBed bed = Bed;
        if (bed != null && bed.BedState == HospitalBed.BedStatus.WaitForPatientSpawn)
        {
            // Example: 30 s left and 45 s away gives Max(0, -15) = 0, so the bed turns to
            // WaitForPatient.
            bed.bedTimeLeftTillNextSpawn = Mathf.Max(0f, bed.bedTimeLeftTillNextSpawn - time);
            if (bed.bedTimeLeftTillNextSpawn <= 0)
            {
                bed.BedState = HospitalBed.BedStatus.WaitForPatient;
            }
        }
        else if (savedBedState == HospitalBed.BedStatus.WaitForPatientSpawn)
        {
            savedTimeLeftTillNextSpawn = Mathf.Max(0f, savedTimeLeftTillNextSpawn - time);
            if (savedTimeLeftTillNextSpawn <= 0)
            {
                savedBedState = HospitalBed.BedStatus.WaitForPatient;
            }
        }
    }

    /// <summary>
    /// Relax huts build for the unlock time their config gives.
    /// </summary>
    protected override int GetBuildTimeSeconds()
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder != null && holder.unlockableStaticsController != null)
        {
            int time = holder.unlockableStaticsController.GetRelaxBuildTime(Tag);
            // int.MaxValue from the controller means no configured time, so the base build time
            // applies.
            if (time != int.MaxValue)
            {
                return time;
            }
        }
        return base.GetBuildTimeSeconds();
    }

    #endregion

    #region Clicks

    /// <summary>
    /// A tap collects what waits on the hut; otherwise it opens the card of the hut's client, or
    /// the waiting-for-client popup while the bed waits.
    /// </summary>
    protected override void OnClickWorking()
    {
        SoundsController.Instance.PlayRelaxRoomSelected(this);
        if (visitingMode)
        {
            return;
        }
        if (collectables != null && collectables.Count > 0)
        {
            // Collects until nothing is left or a collect fails; a tap that finds collectables
            // ends here without opening any card.
            while (collectables.Count > 0 && CollectCollectable(false))
            {
            }
            BadgeNotificationCenter.onBadgeRefreshDemand();
            return;
        }
        HospitalBedSystem bedSystem = HospitalAreasMapController.Map.hospitalBedSystem;
        // A seated client opens its client card with its bed id; without one, the bed's waiting
        // popup opens; with neither, the tap opens nothing.
        IDiagnosePatient patient = bedSystem.GetPatientFromRoom(this);
        if (patient != null && patient.GetHospitalCharacterInfo() != null)
        {
            HospitalCharacterInfo patientInfo = patient.GetHospitalCharacterInfo();
            MyBeautyFactory.ClientCardV3Initializer clientCard = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3Initializer>();
            clientCard.InitializeUI(patientInfo, bedSystem.GetBedIdForPatient(patientInfo), DiagRoomType.Default);
            UIManager.onShowPanel(UiPanel.ClientCardNew);
            return;
        }
        HospitalBed bed = bedSystem.GetBedWithIDFromRoom(this);
        if (bed != null)
        {
            MyBeautyFactory.ClientCardV3Initializer clientCard = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3Initializer>();
            clientCard.InitializeWaitingForClientSpawnUI(bedSystem.GetBedIdFromRoom(this), bed);
            UIManager.onShowPanel(UiPanel.ClientCardNew);
        }
    }

    /// <summary>
    /// A tap on a locked hut opens the locked-feature popup; from the hut's unlock level on, its
    /// confirm pays the hut's resources and starts building it.
    /// </summary>
    protected override void OnClickLocked()
    {
        base.OnClickLocked();
        if (visitingMode)
        {
            return;
        }
        // Below the unlock level, no confirm action and no resources are passed, so the popup only
        // shows the level needed.
        bool isEnoughLVL = GameState.Get().actualLevel >= GetRoomInfo().unlockLVL;
        List<NeededResource> resources = ReferenceHolder.Get().unlockableStaticsController.GetRelaxResources(Tag);
        UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<MireTra.LockedFeaturePopupInitializer>().Initialize(
            MyBeautyFactory.LockedFeature.relaxRoom,
            GetRoomInfo().unlockLVL,
            isEnoughLVL ? () =>
            {
                // The hut's 2D position becomes a world point (x, 0, y) for the resource removal.
                GameState.Get().RemoveResourcesForFeatures(resources, new Vector3(position.x, 0, position.y));
                StartBuilding();
                UIManager.onClosePanel(UiPanel.LockedFeature);
            } : (UnityEngine.Events.UnityAction)null,
            isEnoughLVL,
            isEnoughLVL ? resources.ToArray() : null,
            null,
            (HospitalRoomInfo)GetRoomInfo());
        UIManager.onShowPanel(UiPanel.LockedFeature);
    }

    protected override BadgeParent GetBadgeParent()
    {
        return BadgeParent.RelaxHut;
    }

    protected override StoryAction.StoryActionSubject GetStoryActionSubject()
    {
        return StoryAction.StoryActionSubject.RELAX_ROOM;
    }

    #endregion

    #region Save

    /// <summary>
    /// The bed's saved state is read before the hut goes on the map, where its bed is registered.
    /// </summary>
    public override void InitializeFromSave(string save, Rotations info, float timePassed)
    {
        // ReadBedData runs first so the saved fields already hold the save's values when the bed
        // is registered.
        ReadBedData(save);
        base.InitializeFromSave(save, info, timePassed);
    }

    protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
    {
        // Example: "B;WaitForPatientSpawn!12!60;a^x?b^y" gives patientData "a^x?b^y"; with fewer
        // than two ';' it is empty and no clients load.
        int firstSeparator = save.IndexOf(';');
        string rest = firstSeparator >= 0 ? save.Substring(firstSeparator + 1) : string.Empty;
        int secondSeparator = rest.IndexOf(';');
        string patientData = secondSeparator >= 0 ? rest.Substring(secondSeparator + 1) : string.Empty;
        // Clients are loaded before the base reads its own part of the save.
        LoadPatients(patientData);
        base.LoadFromString(save, timePassed, actionsDone);
    }

    private void ReadBedData(string save)
    {
        int firstSeparator = save.IndexOf(';');
        string rest = firstSeparator >= 0 ? save.Substring(firstSeparator + 1) : string.Empty;
        int secondSeparator = rest.IndexOf(';');
        // Without a second ';', everything after the first one is taken as bed data.
        string bedData = secondSeparator >= 0 ? rest.Substring(0, secondSeparator) : rest;

        if (!string.IsNullOrEmpty(bedData))
        {
            string[] data = bedData.Split(DATA_SEPARATOR);
            HospitalBed.BedStatus bedState;
            // Each value is parsed on its own: a missing or unreadable field keeps the current
            // value, and negative times are clamped to 0.
            if (data.Length > 0 && System.Enum.TryParse(data[0], out bedState))
            {
                savedBedState = bedState;
            }
            float value;
            if (data.Length > 1 && float.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                savedTimeLeftTillNextSpawn = Mathf.Max(0f, value);
            }
            if (data.Length > 2 && float.TryParse(data[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                savedTimeTillNextSpawn = Mathf.Max(0f, value);
            }
        }
    }

    private void LoadPatients(string patientData)
    {
        if (string.IsNullOrEmpty(patientData) || ReferenceHolder.Get(true) == null || ReferenceHolder.Get().ReceptionSpawner == null)
        {
            return;
        }
        foreach (string entry in patientData.Split(PATIENT_SEPARATOR))
        {
            int lookStart = entry.IndexOf(PATIENT_LOOK_SEPARATOR);
            // An entry without '^' (-1) or with empty info (0) is skipped.
            if (lookStart <= 0)
            {
                continue;
            }
            IHospitalPatient patient = ReferenceHolder.Get().ReceptionSpawner.LoadPerson(entry.Substring(0, lookStart), entry.Substring(lookStart + 1), this);
            if (patient == null)
            {
                continue;
            }
            patients.AddLast(patient);
            IDiagnosePatient diagnosePatient = patient as IDiagnosePatient;
            if (diagnosePatient != null)
            {
                // Each loaded client that is an IDiagnosePatient is put back into the hut's bed
                // through the bed system.
                HospitalAreasMapController.Map.hospitalBedSystem.UnCoverBed(this, 0, diagnosePatient);
            }
        }
    }

    protected override string SaveToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.SaveToString());
        builder.Append(";");
        HospitalBed bed = Bed;
        // The live bed wins over the saved fields. Times use "0.##" in the invariant culture, so
        // 12.345 is written as "12.35" and reads back the same in any locale.
        builder.Append(Checkers.CheckedEnumValue(bed != null ? bed.BedState : savedBedState));
        builder.Append(DATA_SEPARATOR);
        builder.Append(Mathf.Max(0f, bed != null ? bed.bedTimeLeftTillNextSpawn : savedTimeLeftTillNextSpawn).ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(DATA_SEPARATOR);
        builder.Append(Mathf.Max(0f, bed != null ? bed.bedTimeTillNextSpawn : savedTimeTillNextSpawn).ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(";");
        // Reading through patientList prunes first, so gone clients are not saved; with no
        // clients, the third field is empty.
        List<IHospitalPatient> current = patientList.ToList();
        for (int i = 0; i < current.Count; i++)
        {
            if (i > 0)
            {
                builder.Append(PATIENT_SEPARATOR);
            }
            builder.Append(current[i].SaveToString());
        }
        return builder.ToString();
    }

    #endregion

    public override void IsoDestroy()
    {
        // Iterating over a copy lets the list be cleared afterwards; each client's AI game object
        // is destroyed before the base destroys the hut.
        foreach (IHospitalPatient patient in patientList.ToList())
        {
            Component ai = patient.GetAI();
            if (ai != null)
            {
                Destroy(ai.gameObject);
            }
        }
        patients.Clear();
        base.IsoDestroy();
    }
}

using System;
using System.Globalization;
using System.Text;
using BadgeSystem;
using Hospital;
using Hospital.Story.Actions;
using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// A treatment (service) room. Clients wait in the queue of its treatment type (kept by
/// HospitalDataHolder, as long as the room's queue size allows); the room takes the first one,
/// treats it for the time its beauty pack gives (shortened by the room's mastery), then leaves
/// the coins and experience of the treatment on top of itself and sends the client on. While a
/// client is treated the staff can have a small talk with it once the small talk cooldown is
/// over. Saved as "base;queueSize!smallTalkCounter!smallTalkTimer!treatmentTime;mastery".
/// </summary>
public class DiagnosticRoom : MasterableRotatableObject
{
    private const char DATA_SEPARATOR = '!';

    /// <summary>
    /// Client being treated, or null.
    /// </summary>
    public IDiagnosePatient currentPatient;

    /// <summary>
    /// True while a client is being treated.
    /// </summary>
    public bool isTaken;

    /// <summary>
    /// Clients the room's queue may hold, the one being treated included.
    /// </summary>
    public int QueueSize = 1;

    /// <summary>
    /// Small talks held with the current client.
    /// </summary>
    public int SmallTalkCounter;

    /// <summary>
    /// Seconds until the next small talk may start.
    /// </summary>
    public float TimeTillLastSmallTalk;

    /// <summary>
    /// Treatment time multiplier of the room's mastery (1 without mastery).
    /// </summary>
    public float DiagnosisTimeMasteryMultiplier = 1f;

    /// <summary>
    /// Told the room's treatment type whenever its queue changed.
    /// </summary>
    public Action<DiagRoomType> onQueueRefresh;

    /// <summary>
    /// Told when the room takes a new client.
    /// </summary>
    public Action onNewPatient;

    private float treatmentTimePassed;
    private bool queueSizeLoaded;

    /// <summary>
    /// Seconds the current treatment has run (a loaded client hands back what it had).
    /// </summary>
    public float TreatmentTimePassed
    {
        get { return treatmentTimePassed; }
        set { treatmentTimePassed = Mathf.Max(0f, value); }
    }

    public DiagRoomType RoomType
    {
        get
        {
            DiagnosticRoomInfo roomInfo = GetRoomInfo();
            return roomInfo != null ? roomInfo.TypeOfDiagRoom : DiagRoomType.Default;
        }
    }

    public new DiagnosticRoomInfo GetRoomInfo()
    {
        return info != null ? info.infos as DiagnosticRoomInfo : null;
    }

    public DiagRoomType ReturnMachineType()
    {
        return RoomType;
    }

    /// <summary>
    /// The room's treatment machine (its model).
    /// </summary>
    public GameObject GetMachineObject()
    {
        return GetActualGameObject();
    }

    /// <summary>
    /// Where the camera stands, relative to the room, to show the room beside the service popup:
    /// half a room to the side, so the popup does not cover it.
    /// </summary>
    public Vector2 GetRoomCameraPosition()
    {
        return new Vector2(HalfSize.x, -HalfSize.y / 2f);
    }

    #region Setup and save

    public override void Initialize(Rotations info, IsoEngine.Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
    {
        base.Initialize(info, position, rotation, _state, shouldDisappear, addWithoutValidation);
        if (!queueSizeLoaded)
        {
            DiagnosticRoomInfo roomInfo = GetRoomInfo();
            QueueSize = roomInfo != null ? Mathf.Max(1, roomInfo.startQueueSize) : 1;
        }
    }

    protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
    {
        // The room's own data is read first, so the time away is applied to the loaded timers.
        string[] parts = save.Split(';');
        DiagnosticRoomInfo roomInfo = GetRoomInfo();
        QueueSize = roomInfo != null ? Mathf.Max(1, roomInfo.startQueueSize) : 1;
        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
        {
            string[] data = parts[1].Split(DATA_SEPARATOR);
            int intValue;
            float floatValue;
            if (data.Length > 0 && int.TryParse(data[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                QueueSize = Mathf.Clamp(intValue, 1, HospitalDataHolder.Instance.MaxQueueSize);
            }
            if (data.Length > 1 && int.TryParse(data[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                SmallTalkCounter = Mathf.Max(0, intValue);
            }
            if (data.Length > 2 && float.TryParse(data[2], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
            {
                TimeTillLastSmallTalk = Mathf.Max(0f, floatValue);
            }
            if (data.Length > 3 && float.TryParse(data[3], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
            {
                treatmentTimePassed = Mathf.Max(0f, floatValue);
            }
        }
        queueSizeLoaded = true;
        base.LoadFromString(save, timePassed, actionsDone);
    }

    protected override string SaveToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.SaveToString());
        builder.Append(";");
        builder.Append(Checkers.CheckedAmount(QueueSize, 1, int.MaxValue, Tag + " QueueSize: ").ToString(CultureInfo.InvariantCulture));
        builder.Append(DATA_SEPARATOR);
        builder.Append(Checkers.CheckedAmount(SmallTalkCounter, 0, int.MaxValue, Tag + " SmallTalkCounter: ").ToString(CultureInfo.InvariantCulture));
        builder.Append(DATA_SEPARATOR);
        builder.Append(Mathf.Max(0f, TimeTillLastSmallTalk).ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(DATA_SEPARATOR);
        builder.Append(Mathf.Max(0f, treatmentTimePassed).ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(";");
        builder.Append(SaveToStringMastership());
        return builder.ToString();
    }

    #endregion

    #region Clients and treatment

    /// <summary>
    /// The room takes this client: its treatment starts, and it stays first in its queue until the
    /// treatment ends.
    /// </summary>
    public void SetPatient(IDiagnosePatient patient)
    {
        if (patient == null)
        {
            return;
        }
        HospitalDataHolder.Instance.RemovePatientFromQueue(patient);
        HospitalDataHolder.Instance.ReturnDiseaseQueue(RoomType).AddFirst(patient);
        if (currentPatient != patient)
        {
            treatmentTimePassed = 0f;
            SmallTalkCounter = 0;
            TimeTillLastSmallTalk = GetSmallTalkInterval(0);
        }
        currentPatient = patient;
        isTaken = true;
        HospitalCharacterInfo patientInfo = patient.GetHospitalCharacterInfo();
        if (patientInfo != null)
        {
            patientInfo.SetDiagnosisStateForDiagRoomType(RoomType, DiagnoseStage.InQueue);
        }
        SoundsController.Instance.PlayOnEnterTreatmentRoom(this);
        if (onNewPatient != null)
        {
            onNewPatient();
        }
        InvokeOnQueueRefresh();
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    /// <summary>
    /// Tells whoever watches the room that its queue changed.
    /// </summary>
    public void InvokeOnQueueRefresh()
    {
        if (onQueueRefresh != null)
        {
            onQueueRefresh(RoomType);
        }
    }

    /// <summary>
    /// One more client may wait for the room (already paid for by the caller).
    /// </summary>
    public void EnlargeQueue()
    {
        QueueSize = Mathf.Min(QueueSize + 1, HospitalDataHolder.Instance.MaxQueueSize);
        InvokeOnQueueRefresh();
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    /// <summary>
    /// Length of the current treatment in seconds.
    /// </summary>
    private float GetTreatmentTime()
    {
        if (currentPatient == null)
        {
            return 0f;
        }
        HospitalCharacterInfo patientInfo = currentPatient.GetHospitalCharacterInfo();
        return patientInfo != null ? patientInfo.GetTotalTreatTime(this) : 0f;
    }

    /// <summary>
    /// Diamonds needed to end the current treatment now.
    /// </summary>
    public int GetSpeedUpDiagnoseCost()
    {
        float total = GetTreatmentTime();
        return DiamondCostCalculator.GetCostForAction(Mathf.Max(0f, total - treatmentTimePassed), total, Tag);
    }

    /// <summary>
    /// Ends the current treatment now for diamonds (or for free); without enough diamonds the
    /// diamond shop opens.
    /// </summary>
    public void HealNow(bool hideCommercialPackPopup, bool isSpeedUpForFree = false)
    {
        if (currentPatient == null || !isTaken)
        {
            return;
        }
        int cost = isSpeedUpForFree ? 0 : GetSpeedUpDiagnoseCost();
        if (GameState.Get().DiamondAmount < cost)
        {
            if (!hideCommercialPackPopup)
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                IAPShopUI iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iapShop.Open(IAPShopSection.sectionDiamonds, () => { }, true);
            }
            return;
        }
        if (cost > 0)
        {
            GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpDiagnose, true);
            NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));
        }
        treatmentTimePassed = GetTreatmentTime();
        FinishTreatment();
    }

    /// <summary>
    /// True while the current treatment is the tutorial one, which the tutorial ends itself.
    /// </summary>
    public bool CheckIsDiagnoseForTutorial()
    {
        if (!TutorialValues_MBF.IsTutorialEnabled() || currentPatient == null)
        {
            return false;
        }
        HospitalCharacterInfo patientInfo = currentPatient.GetHospitalCharacterInfo();
        return patientInfo != null && patientInfo.IsTutorialRelaxClient();
    }

    public override void IsoUpdate()
    {
        base.IsoUpdate();
        if (state != State.working)
        {
            return;
        }
        if (currentPatient != null && isTaken)
        {
            treatmentTimePassed += Time.deltaTime;
            if (TimeTillLastSmallTalk > 0)
            {
                TimeTillLastSmallTalk = Mathf.Max(0f, TimeTillLastSmallTalk - Time.deltaTime);
                if (TimeTillLastSmallTalk <= 0)
                {
                    BadgeNotificationCenter.onBadgeRefreshDemand();
                }
            }
            if (treatmentTimePassed >= GetTreatmentTime() && !CheckIsDiagnoseForTutorial())
            {
                FinishTreatment();
            }
        }
        else
        {
            TakeNextPatient();
        }
    }

    /// <summary>
    /// Message 1 carries the seconds the game spent away; they are applied to the timers.
    /// </summary>
    public override void Notify(int id, object parameters = null)
    {
        base.Notify(id, parameters);
        if (id == 1 && parameters is float)
        {
            EmulateTime((float)parameters);
        }
    }

    public override void EmulateTime(float time)
    {
        base.EmulateTime(time);
        if (time <= 0 || state != State.working)
        {
            return;
        }
        TimeTillLastSmallTalk = Mathf.Max(0f, TimeTillLastSmallTalk - time);
        if (currentPatient != null && isTaken)
        {
            treatmentTimePassed += time;
        }
    }

    /// <summary>
    /// Takes the first client of the queue when the room is free.
    /// </summary>
    private void TakeNextPatient()
    {
        if (currentPatient != null || visitingMode)
        {
            return;
        }
        var queue = HospitalDataHolder.Instance.ReturnDiseaseQueue(RoomType);
        if (queue != null && queue.Count > 0)
        {
            SetPatient(queue.First.Value);
        }
    }

    /// <summary>
    /// The treatment is over: its coins and experience wait on the room, the client's treatment
    /// counts as done and the client goes on cheering; the room is free for the next one.
    /// </summary>
    private void FinishTreatment()
    {
        IDiagnosePatient patient = currentPatient;
        if (patient == null)
        {
            return;
        }
        HospitalCharacterInfo patientInfo = patient.GetHospitalCharacterInfo();
        IHospitalPatient hospitalPatient = patient as IHospitalPatient;
        // A relax hut client takes its treatment rewards at its hut (the hut's badge pays them);
        // any other client leaves them on the room.
        bool rewardsAtHut = hospitalPatient != null && hospitalPatient.GetRoom() != null;
        if (patientInfo != null && patientInfo.BeautyPack != null && !rewardsAtHut)
        {
            int coins = Mathf.RoundToInt(patientInfo.BeautyPack.GetCoinsAmount(this) * GetMasterableMultiplierSafe(MasterableMultiplierType.Coin));
            int exp = Mathf.RoundToInt(patientInfo.BeautyPack.GetExpAmount(this) * GetMasterableMultiplierSafe(MasterableMultiplierType.Exp));
            if (coins > 0)
            {
                AddCollectable(new CollectableData(CollectableData.CollectableType.Coin, coins, EconomySource.Treatment));
            }
            if (exp > 0)
            {
                AddCollectable(new CollectableData(CollectableData.CollectableType.Exp, exp, EconomySource.Treatment));
            }
        }
        if (patientInfo != null && patientInfo.BeautyPack != null)
        {
            patientInfo.SetDiagnosisStateForDiagRoomType(RoomType, DiagnoseStage.Healed);
        }

        // Raised while the room still holds the client: the service popup finds the client's room.
        NotificationCenter.Instance.DiagnoseEneded.Invoke(new PatientCardOpenedEventArgs(patientInfo, null));
        currentPatient = null;
        HospitalDataHolder.Instance.RemovePatientFromQueue(patient);
        isTaken = false;
        treatmentTimePassed = 0f;
        SmallTalkCounter = 0;
        TimeTillLastSmallTalk = 0f;

        SoundsController.Instance.PlayOnExitTreatmentRoom(patient);
        StoryNotificationCenter.Instance.clientActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.TREAT, StoryAction.StoryActionSubject.TREATMENT_ROOM, 1, Tag));
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportTreatmentCompleated(this);
        }

        if (hospitalPatient != null)
        {
            hospitalPatient.SetState(new HospitalPatientHurrayState(hospitalPatient));
        }

        InvokeOnQueueRefresh();
        BadgeNotificationCenter.onBadgeRefreshDemand();
        TakeNextPatient();
    }

    #endregion

    #region Small talk

    private static int GetSmallTalkInterval(int counter)
    {
        SmallTalkConfig.SmallTalkValueData config = SmallTalkConfig.smallTalkValueData;
        if (config == null)
        {
            return 0;
        }
        switch (Mathf.Clamp(counter, 0, 2))
        {
            case 0:
                return config.SmallTalkInterval0;
            case 1:
                return config.SmallTalkInterval1;
            default:
                return config.SmallTalkInterval2;
        }
    }

    /// <summary>
    /// A small talk may start: the room treats a client, small talk is unlocked, the cooldown is
    /// over and not all of the client's small talks were held.
    /// </summary>
    public bool IsSmallTalkReadyToStart()
    {
        return currentPatient != null
            && isTaken
            && AlgorithmHolder.GetSmallTalkUnlockLevel() <= GameState.Get().actualLevel
            && SmallTalkCounter < TutorialValues_MBF.ONE_SMALLTALK_COUNTER
            && TimeTillLastSmallTalk <= 0;
    }

    /// <summary>
    /// The small talk that may start is the client's last one: a client holds one small talk (as
    /// the small talk panel counts them), so its first is its last.
    /// </summary>
    public bool IsLastSmallTalkReadyToStart()
    {
        return IsSmallTalkReadyToStart() && SmallTalkCounter == 0;
    }

    /// <summary>
    /// A small talk was held: it is counted and the cooldown to the next one starts.
    /// </summary>
    public void UpdateSmallTalk(int totalSmallTalkCount)
    {
        SmallTalkCounter = Mathf.Min(SmallTalkCounter + 1, Mathf.Max(totalSmallTalkCount, SmallTalkCounter + 1));
        TimeTillLastSmallTalk = GetSmallTalkInterval(SmallTalkCounter);
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    #endregion

    #region Clicks, anchoring, mastery

    protected override void OnClickWorking()
    {
        if (visitingMode)
        {
            return;
        }
        if (collectables != null && collectables.Count > 0)
        {
            while (collectables.Count > 0 && CollectCollectable(false))
            {
            }
            BadgeNotificationCenter.onBadgeRefreshDemand();
            return;
        }
        ServiceHoverInitializer serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        serviceHover.Initialize(currentPatient, this);
        UIManager.onShowPanel(UiPanel.ServicePopup);
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    protected override void OnClickWaitForUser()
    {
        base.OnClickWaitForUser();
        GrantBuildExperience();
        // A chapter waits for its character's room: the room now open brings the chapter to the
        // HUD.
        ReferenceHolder.Get().storyController.RefreshAllChapters();
    }

    public override void SetAnchored(bool value)
    {
        base.SetAnchored(value);
        IHospitalPatient hospitalPatient = currentPatient as IHospitalPatient;
        if (hospitalPatient != null && hospitalPatient.GetState() != null)
        {
            hospitalPatient.GetState().Notify((int)(value ? StateNotifications.OfficeAnchored : StateNotifications.OfficeUnAnchored), this);
        }
    }

    protected override void UpdateMasteryMultipliers()
    {
        DiagnosisTimeMasteryMultiplier = GetMasterableMultiplierSafe(MasterableMultiplierType.Time);
    }

    public override void RefreshMasteryView(bool showAnimation = true)
    {
        DiagnosticRoomStars stars = GetActualGameObject().GetComponentInChildren<DiagnosticRoomStars>(true);
        if (stars != null)
        {
            stars.SetAppearance(CurrentMasteryLevel);
        }
    }

    /// <summary>
    /// Seconds the next mastery level takes off the current treatment; 0 without a client.
    /// </summary>
    public override int CalcTimeToMastershipUpgrade()
    {
        if (MasterableConfigData == null || currentPatient == null)
        {
            return 0;
        }
        float next = GetMasterableMultiplier(MasterableMultiplierType.Time, true);
        float baseTime = DiagnosisTimeMasteryMultiplier > 0 ? GetTreatmentTime() / DiagnosisTimeMasteryMultiplier : GetTreatmentTime();
        return Mathf.Max(0, Mathf.RoundToInt(baseTime * (DiagnosisTimeMasteryMultiplier - next)));
    }

    private float GetMasterableMultiplierSafe(MasterableMultiplierType type)
    {
        return MasterableConfigData != null ? GetMasterableMultiplier(type) : 1f;
    }

    protected override BadgeParent GetBadgeParent()
    {
        return BadgeParent.TreatmentRoom;
    }

    protected override StoryAction.StoryActionSubject GetStoryActionSubject()
    {
        return StoryAction.StoryActionSubject.TREATMENT_ROOM;
    }

    #endregion
}

/*
 * Holds the state of one clinic client: an ID, an optional place in a wave, an auto-discard
 * countdown, card and hint flags, and the BeautyPack that lists the treatments the client needs. A
 * client is filled in one of three ways. Randomize builds a relax-room client from scripted client
 * data or from generated rooms. RandomizeToDiagRoom and SetBeautyPack build a wave client. Each of
 * them sets isEmpty to false and advances the randomized counter in GameState. Most query methods
 * forward to BeautyPack and return a neutral default when no pack is set. SaveToString and
 * FromString convert the state to and from eleven '@'-separated fields.
 */
using System.Collections.Generic;
using System.Globalization;
using CharacterGenerator;
using Hospital;
using UnityEngine;

[RequireComponent(typeof(CharacterBodyPartsManager))]
public class HospitalCharacterInfo : BaseCharacterInfo
{
    /// <summary>
    /// Status shown on the patient card; Initialize resets patientCardStatus to Default.
    /// </summary>
    public enum PatientCardInfoStatus
    {
        Default,
        Discharged,
        Cured,
        OnWay
    }

    //=================================================

    public CharacterBodyPartsManager characterBodyPartsManager;

    /// <summary>
    /// Each fill method overwrites this with the server time in milliseconds. Randomize replaces it
    /// with the scripted ClientID when client data exists. It is saved as field 0.
    /// </summary>
    [HideInInspector] public long ID;
    /// <summary>
    /// WaveNumber and ClientInWaveNumber stay -1 for clients outside a wave. GetBeautyPackDataInfo,
    /// GetClientWaveType and GetDiagnoseStageForClientInWave treat either one being -1 as "not in a
    /// wave".
    /// </summary>
    [HideInInspector] public int WaveNumber = -1;
    [HideInInspector] public int ClientInWaveNumber = -1;
    /// <summary>
    /// Marks an unfilled slot; it is true at construction and set to false by Randomize,
    /// RandomizeToDiagRoom and SetBeautyPack.
    /// </summary>
    [HideInInspector] public bool isEmpty = true;

    public HospitalCharacterInfo()
    {
        isEmpty = true;
    }

    /// <summary>
    /// Finds the scripted pack data for this client's slot. It takes the list of packs for the wave
    /// type and WaveNumber, then indexes it by ClientInWaveNumber. It returns null when the client
    /// is outside a wave, when the list is missing, or when the index is past the end, for example
    /// ClientInWaveNumber 3 with only 3 packs.
    /// </summary>
    public BeautyPackDataInfo GetBeautyPackDataInfo()
    {
        if(WaveNumber != -1 && ClientInWaveNumber != -1)
        {
            // The wave type is read from the first element of the current BeautyPack, so a pack
            // must already be set before this lookup runs.
            List<BeautyPackDataInfo> beauty = TutorialController_MBF.Instance.Database.GetWaveBeautyPacks(GetClientWaveType(), WaveNumber);
            if (beauty == null)
            {
                return null;
            }

            if(ClientInWaveNumber < beauty.Count)
            {
                return beauty[ClientInWaveNumber];
            }
        }

        return null;
    }

    //=================================================

    public BeautyPack BeautyPack { get; private set; }

    /// <summary>
    /// True only while a pack exists and it reports that completion is still required.
    /// </summary>
    public bool RequireDiagnosis
    {
        get
        {
            if (BeautyPack != null)
            {
                return BeautyPack.PackRequireComplete();
            }

            return false;
        }
        private set
        {}
    }

    /// <summary>
    /// AutoDiscardTimeLeft counts down from AutoDiscardTime. Randomize sets both from
    /// AlgorithmHolder for the room tag and the current level, and FromString restores both.
    /// </summary>
    public float AutoDiscardTimeLeft { get; private set; }
    public float AutoDiscardTime { get; private set; }
    
    //==========================================

    [HideInInspector] public bool isUpdatedMedicineBadgeHintNeeded;
    [HideInInspector] public Sprite lastMedicine;

    //==========================================

    public override void Initialize()
    {
        // The base setup runs first. The body-parts component is then cached; the RequireComponent
        // attribute on the class guarantees that it exists.
        base.Initialize();

        characterBodyPartsManager = GetComponent<CharacterBodyPartsManager>();
        patientCardStatus = PatientCardInfoStatus.Default;
    }
    
    /// <summary>
    /// Marks every pack element as completed. Without a pack this does nothing.
    /// </summary>
    public void SetAllDiagnosisCompleted()
    {
        if (BeautyPack != null)
        {
            BeautyPack.SetPackCompled();
        }
    }

    public bool IsRequireDiagnosisForType(DiagRoomType diagRoomType)
    {
        if (BeautyPack != null)
        {
            return BeautyPack.IsPackRequireCompleteForType(diagRoomType);
        }

        return false;
    }

    public bool IsCompleteDiagnosisForType(DiagRoomType diagRoomType)
    {
        if (BeautyPack != null)
        {
            return BeautyPack.IsPackCompleteForType(diagRoomType);
        }

        return false;
    }

    /// <summary>
    /// Scales the treatment time by the room's mastery multiplier. It returns 0 when either the
    /// room or the pack is missing.
    /// </summary>
    public float GetTotalTreatTime(DiagnosticRoom diagRoom)
    {
        if (diagRoom != null && BeautyPack != null)
        {
            return BeautyPack.GetTotalTreatTime(diagRoom.ReturnMachineType(), diagRoom.DiagnosisTimeMasteryMultiplier);
        }

        return 0;
    }

    /// <summary>
    /// Uses a multiplier of 1, so the result is the unscaled time. The Default room type returns 0.
    /// </summary>
    public float GetTotalTreatTime(DiagRoomType diagRoomType)
    {
        if (diagRoomType != DiagRoomType.Default)
        {
            return BeautyPack.GetTotalTreatTime(diagRoomType, 1f);
        }

        return 0;
    }

    /// <summary>
    /// The database matches on ID, so this only recognises clients whose ID was replaced by a
    /// scripted ClientID in Randomize.
    /// </summary>
    public bool IsTutorialRelaxClient()
    {
        return TutorialController_MBF.Instance.Database.isClientRelaxRoomTutorial(ID);
    }

    bool HasCompletedAnyBeautyPackElement()
    {
        if (BeautyPack != null)
        {
            return BeautyPack.HasCompleteAnyPackElement();
        }

        return false;
    }


    public bool HasCompletedAllBeautyPackElements()
    {
        if (BeautyPack != null)
        {
            return BeautyPack.HasCompletAllPackElements();
        }

        return false;
    }

    /// <summary>
    /// Returns the room queue the pack reports for the client, or Default when there is no pack.
    /// </summary>
    public DiagRoomType GetCurrentDiagRoomQueueForPatient()
    {
        if (BeautyPack != null)
        {
            return BeautyPack.GetCurrentDiagRoomQueueForPatient();
        }

        return DiagRoomType.Default;
    }

    /// <summary>
    /// The wave type is the room of the first pack element. RandomizeToDiagRoom builds the pack
    /// from a single room, so that room is the answer.
    /// </summary>
    public DiagRoomType GetClientWaveType()
    {
        if (WaveNumber != -1 && ClientInWaveNumber != -1)
        {
            return BeautyPack.GetAllBeautyPackElements()[0].DiagRoom;
        }
        return DiagRoomType.Default;
    }

    public DiagnoseStage GetDiagnoseStageForClientInWave()
    {
        if (WaveNumber != -1 && ClientInWaveNumber != -1)
        {
            return BeautyPack.GetAllBeautyPackElements()[0].diagnoseStage;
        }

        return DiagnoseStage.None;
    }

    /// <summary>
    /// Randomize already calls this on the pack; calling it again rerolls the rewards for the given
    /// room tag.
    /// </summary>
    public void RandomizeBeautyPackRewards(string roomTag)
    {
        if (BeautyPack != null)
        {
            BeautyPack.RandomizeBeautyPackRewards(roomTag);
        }
    }

    public void SetDiagnosisStateForDiagRoomType(DiagRoomType diagRoomType, DiagnoseStage diagStage)
    {
        if (BeautyPack != null)
        {
            BeautyPack.SetDiagnosisStateForDiagRoomType(diagRoomType, diagStage);
        }
    }

    public DiagnoseStage GetDiagnosisStateForDiagRoomType(DiagRoomType diagRoomType)
    {
        if (BeautyPack != null)
        {
            return BeautyPack.GetDiagnosisStateForDiagRoomType(diagRoomType);
        }

        return DiagnoseStage.None;
    }

    /// <summary>
    /// Sums the float CoinReward of every element and truncates the total once at the end. For
    /// example, 2.5 + 3.7 = 6.2 returns 6, whereas truncating each element first would give 5.
    /// </summary>
    public int GetAllCoinsReward()
    {
        if (BeautyPack != null)
        {
            float coinReward = 0;

            var elements = BeautyPack.GetAllBeautyPackElements();
            for (int i = 0; i < elements.Count; i++)
            {
                coinReward += elements[i].CoinReward;
            }
            
            return (int)coinReward;
        }

        return 0;
    }

    /// <summary>
    /// Subtracts the elapsed time and clamps the result at zero. For example, 10 left with 15
    /// elapsed gives 0, not -5.
    /// </summary>
    public void EmulateAutoDiscardTime(float time) 
    {
        AutoDiscardTimeLeft -= time;
        if (AutoDiscardTimeLeft < 0) AutoDiscardTimeLeft = 0;
    }

    /// <summary>
    /// Is true when the client has only few moments before discharging from the clinic.
    /// Percentage value of when the notification is sent can be found in algorithm holder
    /// </summary>
    /// <returns></returns>
    public bool CanShowAutoDiscardSoonBadge()
    {
        // The AutoDiscardTime > 0 test guards the division. For example, 30 left of 120 gives a
        // ratio of 0.25; with a threshold of 0.3 the badge shows.
        if (AutoDiscardTime > 0 && (AutoDiscardTimeLeft / AutoDiscardTime) < AlgorithmHolder.GetRelaxRoomBadgeTimePercentToActivate())
        {
            return true;
        }

        return false;
    }

    public float GetDiscardSoonTime()
    {
        // This is the remaining time at which the badge starts showing. For example, 120 × 0.3 =
        // 36, which matches the ratio test in CanShowAutoDiscardSoonBadge.
        return AutoDiscardTime * AlgorithmHolder.GetRelaxRoomBadgeTimePercentToActivate();
    }
    
    /// <summary>
    /// Returns element IDs in pack order. Without a pack it returns an empty list rather than null.
    /// </summary>
    public List<long> GetAllBeautyPackElementIDs()
    {
        List<long> allElements = new List<long>();

        if (BeautyPack != null)
        {
            var elements = BeautyPack.GetAllBeautyPackElements();
            for (int i = 0;i < elements.Count;i++)
            {
                allElements.Add(elements[i].ID);
            }
        }
        
        return allElements;
    }

    /// <summary>
    /// Returns -1 when the pack has no element for the given room type.
    /// </summary>
    public long GetBeautyPackElementID(DiagRoomType diagRoomType)
    {
        var type = BeautyPack.GetBeautyPackElement(diagRoomType);
        if (type != null)
        {
            return type.ID;
        }

        return -1;
    }

    /// <summary>
    /// Uses the same sum-then-truncate rule as GetAllCoinsReward.
    /// </summary>
    public int GetAllExpReward()
    {
        if (BeautyPack != null)
        {
            float expReward = 0;

            var elements = BeautyPack.GetAllBeautyPackElements();
            for (int i = 0; i < elements.Count; i++)
            {
                expReward += elements[i].ExpReward;
            }
            
            return (int)expReward;
        }

        return 0;
    }

    /// <summary>
    /// Fills a relax-room client. If the database holds scripted data for the next request of this
    /// room tag, the pack is built from that data. Otherwise the rooms are picked randomly for the
    /// current level and the client's sex, and BeautyPack.Randomize fills in the details. In both
    /// cases the rewards are randomized and the room's counter advances.
    /// </summary>
    public void Randomize(string destinationRoomTag, int minDiagRoomsAmount = 2)
    {
        // A provisional ID; the scripted branch below replaces it with the stored ClientID.
        ID = ServerTime.getMilliSecTime();
        isEmpty = false;

        // The first spawn after a level-up records that level as handled. This is skipped while
        // visiting is active, so the spawn does not consume the marker.
        if (GameState.Get().lastSpawnedPatientLevel < GameState.Get().actualLevel)
        {
            Debug.Log("First patient on new level. This patient should get new disease if there is any");

            if (!VisitingController.Instance.IsVisiting)
            {
                GameState.Get().lastSpawnedPatientLevel = GameState.Get().actualLevel;
            }
        }
        
        // The per-tag counter chooses which scripted request to use. It is incremented at the end,
        // so the next call asks for the next request. Null data means there is no script for it,
        // and the generated branch runs instead.
        var requesteID = GameState.Get().GetRelaxRoomRandomizedCounter(destinationRoomTag);
        var clientData = TutorialController_MBF.Instance.Database.GetClientData(requesteID, destinationRoomTag);

        // The timer is set before the branch, so scripted and generated clients get the same
        // countdown. AutoDiscardTime keeps the full value for the ratio used by the badge.
        AutoDiscardTimeLeft = AlgorithmHolder.GetRelaxClientAutoDiscardTime(destinationRoomTag, GameState.Get().actualLevel);
        AutoDiscardTime = AutoDiscardTimeLeft;

        if (clientData != null)
        {
            ID = clientData.ClientID;
            List<BeautyPackElement> beautyPackElements = new List<BeautyPackElement>();
            
            for (int j = 0; j < clientData.beautyPacks.Count; j++)
            {
                List<BeautyPackElementRequiredCure> cures = new List<BeautyPackElementRequiredCure>();
                List<BeautyPackElementRequiredCure> hints = new List<BeautyPackElementRequiredCure>();

                // Enhanced medicines become hints; all other types become required cures of the
                // element.
                foreach(var cure in clientData.beautyPacks[j].RequiredItems)
                {
                    MedicineRef med = cure.med.GetMedicineRef();
                    if (med.type == MedicineType.Enhanced)
                    {
                        hints.Add(new BeautyPackElementRequiredCure(cure.med, cure.amount));
                    }
                    else
                    {
                        cures.Add(new BeautyPackElementRequiredCure(cure.med, cure.amount));
                    }

                }

                // Every scripted element starts at the Diagnose stage and is marked as a Relax
                // treatment.
                BeautyPackElement beautyPackElement = new BeautyPackElement(clientData.beautyPacks[j].TreatmentType, DiagnoseStage.Diagnose);
                beautyPackElement.SetData(BeautyPackConfig.TreatmentType.Relax, cures, clientData.beautyPacks[j].ExpReward, clientData.beautyPacks[j].CoinReward, hints);

                // A TreatmentTime of -1 keeps the element's default time; any other value
                // overrides it.
                if (clientData.beautyPacks[j].TreatmentTime != -1)
                {
                    beautyPackElement.OverrideTretmentTime(clientData.beautyPacks[j].TreatmentTime);
                }
                
                beautyPackElements.Add(beautyPackElement);
            }

            BeautyPack = new BeautyPack(beautyPackElements);
        }
        else
        {
            // The package size is at least minDiagRoomsAmount. For example, if the algorithm gives
            // 1 and the minimum is 2, then 2 rooms are requested.
            var servicesAmount = Mathf.Max(AlgorithmHolder.GetServicesAmountInPackage(BeautyPackConfig.TreatmentType.Relax, GameState.Get().actualLevel), minDiagRoomsAmount);
            // A Sex value of 1 selects male rooms; any other value selects female rooms.
            List<DiagRoomType> availableDiagRooms = HospitalAreasMapController.Map.drawerDatabase.GetAllAvailabeDiagRoomsAtLevel(GameState.Get().actualLevel, (Sex == 1) ? DiagnosticRoomInfo.GenderRoomType.Male : DiagnosticRoomInfo.GenderRoomType.Female);
            // The filter only changes the list when exactly one room is wanted, which needs
            // minDiagRoomsAmount to be 1 or less.
            availableDiagRooms = AvailableDiagRooms(servicesAmount, availableDiagRooms);
            // Removes random rooms until the count matches. For example, with 5 rooms and 2
            // needed, 3 are removed. If fewer rooms are available than needed, nothing is removed
            // and the pack gets fewer rooms.
            while (availableDiagRooms.Count > servicesAmount)
            {
                int randomServiceID = GameState.RandomNumber(0, availableDiagRooms.Count);
                DiagRoomType destionation = availableDiagRooms[randomServiceID];

                availableDiagRooms.Remove(destionation);
            }

            BeautyPack = new BeautyPack(availableDiagRooms);
            BeautyPack.Randomize(BeautyPackConfig.TreatmentType.Relax, IsVIP, this, destinationRoomTag);
            BeautyPack.SetRequestID(ID);
        }
        

        // Runs for both branches, after the pack exists.
        BeautyPack.RandomizeBeautyPackRewards(destinationRoomTag);

        GameState.Get().AddRelaxRoomToRandomizedCounter(destinationRoomTag, 1);
    }

    /// <summary>
    /// Builds a wave client from a single room. The pack is randomized as a Wave treatment with an
    /// empty room tag, and the counter for the empty tag advances.
    /// </summary>
    public void RandomizeToDiagRoom(DiagRoomType diagRoomType, int waveNumber, int clientInWaveNumber)
    {
        ID = ServerTime.getMilliSecTime();
        WaveNumber = waveNumber;
        ClientInWaveNumber = clientInWaveNumber;

        isEmpty = false;
        List<DiagRoomType> availableDiagRooms = new List<DiagRoomType>();
        availableDiagRooms.Add(diagRoomType);
        BeautyPack = new BeautyPack(availableDiagRooms);
        BeautyPack.Randomize(BeautyPackConfig.TreatmentType.Wave, IsVIP, this, string.Empty);
        BeautyPack.SetRequestID(ID);

        GameState.Get().AddRelaxRoomToRandomizedCounter(string.Empty, 1);
    }
    
    /// <summary>
    /// Builds a wave client directly from data. Unlike the scripted branch of Randomize, every
    /// required item becomes a cure whatever its medicine type, and the hint list is empty.
    /// </summary>
    public void SetBeautyPack(BeautyPackDataInfo beautyPackDataInfo, int waveNumber, int clientInWaveNumber)
    {
        ID = ServerTime.getMilliSecTime();
        WaveNumber = waveNumber;
        ClientInWaveNumber = clientInWaveNumber;
        isEmpty = false;

        List<BeautyPackElementRequiredCure> cures = new List<BeautyPackElementRequiredCure>();
        foreach(var cure in beautyPackDataInfo.RequiredItems)
        {
            cures.Add(new BeautyPackElementRequiredCure(cure.med, cure.amount));
        }

        BeautyPack = new BeautyPack(BeautyPackConfig.TreatmentType.Wave, beautyPackDataInfo.TreatmentType, cures, beautyPackDataInfo.ExpReward, beautyPackDataInfo.CoinReward, beautyPackDataInfo.TreatmentTime, new List<BeautyPackElementRequiredCure>());
        
        GameState.Get().AddRelaxRoomToRandomizedCounter(string.Empty, 1);
    }

    /// <summary>
    /// When exactly one room is wanted, prefers rooms that no current patient still needs, meaning
    /// any element that is not Healed. For example, with A, B and C available, one patient needing
    /// A at Diagnose and one needing B at Healed, the result is B and C. If every room is in use,
    /// the full list is kept. For any other amount the list is returned unchanged.
    /// </summary>
    static List<DiagRoomType> AvailableDiagRooms(int diagRoomsAmount, List<DiagRoomType> availableDiagRooms)
    {
        if (diagRoomsAmount == 1)
        {
            List<DiagRoomType> visitedDiagRoomTypes = new List<DiagRoomType>();
            foreach (var hospitalCharacterInfo in HospitalDataHolder.Instance.Patients)
            {
                foreach (BeautyPackElement element in hospitalCharacterInfo.BeautyPack.GetAllBeautyPackElements())
                {
                    if (!visitedDiagRoomTypes.Contains(element.DiagRoom) && element.diagnoseStage != DiagnoseStage.Healed)
                    {
                        visitedDiagRoomTypes.Add(element.DiagRoom);
                    }
                }
            }

            List<DiagRoomType> result = new List<DiagRoomType>();
            foreach (DiagRoomType diagRoom in availableDiagRooms)
            {
                if (!visitedDiagRoomTypes.Contains(diagRoom))
                {
                    result.Add(diagRoom);
                }
            }

            if (result.Count > 0)
            {
                availableDiagRooms = result;
            }
        }

        return availableDiagRooms;
    }

    /// <summary>
    /// True when any entry unlocks at exactly the current level.
    /// </summary>
    bool IsNewDiseaseDiagnosable(List<MedicineDatabaseEntry> diagnosableMedicines)
    {
        for (int i = 0; i < diagnosableMedicines.Count; i++)
        {
            if (diagnosableMedicines[i].minimumLevel == GameState.Get().actualLevel)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Empties both shared permutation lists held by GameState.
    /// </summary>
    void ClearAllPermutations()
    {
        GameState.Get().MedicinePermutationsList.Clear();
        GameState.Get().LastMedicineRndPool.Clear();
    }

    /// <summary>
    /// Adds every combination of the given size to the shared list. The -1 in the lookup shows that
    /// the indices from Combinations start at 1. Each medicine that is used joins
    /// LastMedicineRndPool once. The final loop then adds every input medicine, so the pool holds
    /// all of them even if a combination leaves one out.
    /// </summary>
    void AddPermutations(List<MedicineDatabaseEntry> nonDiagnosableMedicines, int size)
    {
        var combinations = MedicinePermutations.Combinations(size, nonDiagnosableMedicines.Count);
        foreach (var combi in combinations)
        {
            var list = new List<MedicineRef>();
            for (int j = 0; j < combi.Length; j++)
            {
                MedicineRef medicine = nonDiagnosableMedicines[combi[j] - 1].GetMedicineRef();

                if (!GameState.Get().LastMedicineRndPool.Contains(medicine))
                {
                    GameState.Get().LastMedicineRndPool.Add(medicine);
                }

                list.Add(medicine);
            }

            var perm = new MedicinePermutations(list);
            GameState.Get().MedicinePermutationsList.Add(perm);
            list.Clear();
            list = null;
        }

        for (int i = 0; i < nonDiagnosableMedicines.Count; i++)
        {
            MedicineRef medicineRef = nonDiagnosableMedicines[i].GetMedicineRef();
            if (!GameState.Get().LastMedicineRndPool.Contains(medicineRef))
            {
                GameState.Get().LastMedicineRndPool.Add(medicineRef);
            }
        }
    }

    /// <summary>
    /// Adds only combinations that are not already held by a stored permutation and that contain at
    /// least one medicine not yet in the pool. For example, with pool {A, B} and new medicine C at
    /// size 2, {A, B} is skipped and {A, C} and {B, C} are added. The pool is updated after the
    /// loop, so every check uses the pool as it was before this call.
    /// </summary>
    void RefreshPermutations(List<MedicineDatabaseEntry> nonDiagnosableMedicines, int size)
    {
        var combinations = MedicinePermutations.Combinations(size, nonDiagnosableMedicines.Count);
        foreach (var combi in combinations)
        {
            var list = new List<MedicineRef>();
            for (int m = 0; m < combi.Length; m++)
            {
                list.Add(nonDiagnosableMedicines[combi[m] - 1].GetMedicineRef());
            }

            bool contains = false;
            for (int j = 0; j < GameState.Get().MedicinePermutationsList.Count; j++)
            {
                if (GameState.Get().MedicinePermutationsList[j].Contains(list))
                {
                    contains = true;
                }
            }

            if (!contains)
            {
                int count = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    if (GameState.Get().LastMedicineRndPool.Contains(list[j]))
                    {
                        count++;
                    }
                }

                if (count != list.Count)
                {
                    var perm = new MedicinePermutations(list);
                    GameState.Get().MedicinePermutationsList.Add(perm);
                }
            }

            list.Clear();
            list = null;
        }

        for (int i = 0; i < nonDiagnosableMedicines.Count; i++)
        {
            MedicineRef medRef = nonDiagnosableMedicines[i].GetMedicineRef();
            if (!GameState.Get().LastMedicineRndPool.Contains(medRef))
            {
                GameState.Get().LastMedicineRndPool.Add(medRef);
            }
        }
    }

    /// <summary>
    /// With no stored permutations, or none of this size, the size is built fresh. Otherwise only a
    /// new disease triggers a refresh.
    /// </summary>
    void UpdatePermutations(List<MedicineDatabaseEntry> nonDiagnosableMedicines, bool newDisease, int size)
    {
        if (GameState.Get().MedicinePermutationsList.Count == 0)
        {
            AddPermutations(nonDiagnosableMedicines, size);
        }
        else
        {
            bool containsSize = false;
            for (int i = 0; i < GameState.Get().MedicinePermutationsList.Count; i++)
            {
                if (GameState.Get().MedicinePermutationsList[i].PermutationSize == size)
                {
                    containsSize = true;
                    break;
                }
            }

            if (!containsSize)
            {
                AddPermutations(nonDiagnosableMedicines, size);
            }
            else if (newDisease)
            {
                RefreshPermutations(nonDiagnosableMedicines, size);
            }
        }
    }

    /// <summary>
    /// Pushes the hint data to the pack on the first call or when hardUpdate is true. The flag then
    /// stays true, so later calls skip the push unless it is forced.
    /// </summary>
    public void SetMedicineBadgeHintData(bool hardUpdate = false)
    {
        if (BeautyPack != null)
        {
            if (!isUpdatedMedicineBadgeHintNeeded || hardUpdate)
            {
                BeautyPack.SetAllMedicineBadgeHintData();
                isUpdatedMedicineBadgeHintNeeded = true;
            }
        }

        isUpdatedMedicineBadgeHintNeeded = true;
    }

    /// <summary>
    /// When newDisease is true, the first permutation of this size with a medicine on the current
    /// level wins; otherwise one is chosen at random. FindAll returns a list, not null.
    /// </summary>
    MedicinePermutations GetRandomPermutation(bool newDisease, int size)
    {
        var perm = GameState.Get().MedicinePermutationsList.FindAll(x => x.PermutationSize == size);
        if (newDisease && perm != null)
        {
            for (int i = 0; i < perm.Count; i++)
            {
                if (perm[i].HasMedicineOnActualLevel)
                {
                    return perm[i];
                }
            }
        }

        return perm[GameState.RandomNumber(0, perm.Count)];
    }

    /// <summary>
    /// Picks at random among the stored permutations that contain the medicine.
    /// </summary>
    MedicinePermutations GetPermutationWithMedicine(MedicineRef med)
    {
        List<MedicinePermutations> perms = GameState.Get().MedicinePermutationsList.FindAll(x => x.Contains(med));
        return perms[GameState.RandomNumber(0, perms.Count)];
    }

    void RemovePermutation(MedicinePermutations perm)
    {
        if (!GameState.Get().MedicinePermutationsList.Contains(perm))
        {
            return;
        }

        GameState.Get().MedicinePermutationsList.Remove(perm);
    }

    /// <summary>
    /// Writes the fields in this order: ID, WaveNumber, ClientInWaveNumber, IsVIP,
    /// AutoDiscardTimeLeft, AutoDiscardTime, the three seen flags, HelpRequested, and then the
    /// pack. FromString reads them by the same indices, so both methods must change together.
    /// FromString reads only field 10 for the pack, so the pack's text must not contain '@'.
    /// </summary>
    public string SaveToString()
    {
        var sb = new System.Text.StringBuilder();

        sb.Append(ID.ToString());
        sb.Append("@");
        sb.Append(WaveNumber.ToString());
        sb.Append("@");
        sb.Append(ClientInWaveNumber.ToString());
        sb.Append("@");
        sb.Append(Checkers.CheckedBool(IsVIP, name + " IsVIP"));
        sb.Append("@");
        // Each value passes through Checkers with the range -1 to float.MaxValue and a label
        // naming this character. "n2" in the invariant culture writes two decimals with comma
        // group separators, for example 1234.5 becomes "1,234.50". float.Parse with a format
        // provider accepts thousands separators, so the value reads back.
        sb.Append(Checkers.CheckedAmount(AutoDiscardTimeLeft, -1, float.MaxValue, name + " AutoDiscardTimeLeft").ToString("n2", CultureInfo.InvariantCulture));
        sb.Append("@");
        sb.Append(Checkers.CheckedAmount(AutoDiscardTime, -1, float.MaxValue, name + " AutoDiscardTime").ToString("n2", CultureInfo.InvariantCulture));
        sb.Append("@");
        sb.Append(Checkers.CheckedBool(WasPatientCardSeenAfterArriving, name + " WasPatientCardSeenAfterArriving"));
        sb.Append("@");
        sb.Append(Checkers.CheckedBool(WasPatientCardSeenAfterBeautyPackChange, name + " WasPatientCardSeenAfterBeautyPackChange"));
        sb.Append("@");
        sb.Append(Checkers.CheckedBool(WasPatientInfoSeen, name + " WasPatientInfoSeen"));
        sb.Append("@");
        sb.Append(Checkers.CheckedBool(HelpRequested, name + " HelpRequested"));
        sb.Append("@");
        sb.Append(BeautyPack.SaveToString());

        return sb.ToString();
    }

    /// <summary>
    /// Splits on '@' and reads fields 0 to 10 by position. The ID and the floats are parsed with
    /// the invariant culture.
    /// </summary>
    public void FromString(string info)
    {
        var data = info.Split('@');
        
        ID = long.Parse(data[0], CultureInfo.InvariantCulture);
        WaveNumber = int.Parse(data[1]);
        ClientInWaveNumber = int.Parse(data[2]);
        IsVIP = bool.Parse(data[3]);
        AutoDiscardTimeLeft = float.Parse(data[4], CultureInfo.InvariantCulture);
        AutoDiscardTime = float.Parse(data[5], CultureInfo.InvariantCulture);
        WasPatientCardSeenAfterArriving = bool.Parse(data[6]);
        WasPatientCardSeenAfterBeautyPackChange = bool.Parse(data[7]);
        WasPatientInfoSeen = bool.Parse(data[8]);
        HelpRequested = bool.Parse(data[9]);
        BeautyPack = global::BeautyPack.Parse(data[10]);
    }

    /// <summary>
    /// Reports whether every required cure across all elements can be covered by the owned stock
    /// plus the medicines helped for this patient. For example, needing 3 of X while owning 1 with
    /// 2 helped counts as covered. It returns false while the character is being diagnosed.
    /// </summary>
    public bool CheckCurePosible(out bool cureWithHelp)
    {
        if (GetComponent<IDiagnosePatient>().GetCharacterStatus() == CharacterStatus.Diagnose)
        {
            cureWithHelp = false;
            return false;
        }

        int availableCuresCount = 0;
        int requiredCuresCount = 0;

        Dictionary<MedicineRef, int> helpedMedicines = ReferenceHolder.Get(false).treatmentRoomHelpController.GetHelpedMedicinesForPatient(this);
        var elements = BeautyPack.GetAllBeautyPackElements();
        for (int i = 0; i < elements.Count; i++)
        {
            // Each cure entry is checked on its own against the full stock, so the same medicine
            // in two elements is compared twice and not summed.
            foreach (BeautyPackElementRequiredCure cure in elements[i].requiredCures)
            {
                int requiredAmount = cure.Amount;
                int ownedAmount = GameState.Get().GetCureCount(cure.Med.GetMedicineRef());
                if (requiredAmount <= ownedAmount + GetHelpedCureAmount(helpedMedicines, cure.Med.GetMedicineRef()))
                {
                    availableCuresCount++;
                }

                requiredCuresCount++;
            }
        }

        if (availableCuresCount == requiredCuresCount)
        {
            // Set whenever the patient has any helped medicines at all, even if owned stock alone
            // would have been enough.
            cureWithHelp = helpedMedicines.Count > 0;
            return true;
        }

        cureWithHelp = false;
        return false;
    }

    /// <summary>
    /// Returns the helped amount for the medicine, or 0 when the dictionary is null, empty or lacks
    /// that key.
    /// </summary>
    int GetHelpedCureAmount(Dictionary<MedicineRef, int> requestedMeds, MedicineRef medToFind)
    {
        if (requestedMeds != null && requestedMeds.Count > 0)
        {
            int amount = 0;
            if (requestedMeds.TryGetValue(medToFind, out amount))
            {
                return amount;
            }
        }

        return 0;
    }

    //=========================================================

    [HideInInspector] public PatientCardInfoStatus patientCardStatus;
    private System.Type patientType;

    public GameObject VIPWrapper;
    
    //=========================================================
    // BEAUTY PACK HINT
    //=========================================================
    
    [HideInInspector] public bool WasPatientCardSeenAfterArriving;
    /// <summary>
    /// WasPatientCardSeenAfterBeautyPackChange and WasPatientInfoSeen are saved as fields 7 and 8.
    /// </summary>
    [HideInInspector] public bool WasPatientCardSeenAfterBeautyPackChange;
    [HideInInspector] public bool WasPatientInfoSeen;
    public void ButtonCloud()
    {
        
    }

    /// <summary>
    /// Only acts when the base class's heartsCured object is assigned.
    /// </summary>
    public void SetHeartsActive()
    {
        if (heartsCured != null) {
            heartsCured.SetActive(true);
        }
    }
}

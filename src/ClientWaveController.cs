/*
 * Runs the client-wave cycle for diagnostic rooms: a repeating loop asks ClientWaveSynchronizer
 * for due waves, spawns each one's clients through onWaveSpawn and then closes it. Every wave
 * query and state change is passed through to ClientWaveSynchronizer, while client counts,
 * intervals and reward goals come from AlgorithmHolder and tutorial data. Reward progress per room
 * counts up one step at a time toward a goal, and OnRewardStepIncementEvent fires on each step and
 * on collection. Initialize must run before the loop spawns anything, and OnDestroy stops the loop
 * and drops subscribers.
 */
using Hospital;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ClientWaveController
{
    /// <summary>
    /// Subscribers are called with true after a reward step is added (isPremium passed through) and
    /// with false after the reward is marked collected.
    /// </summary>
    public delegate void OnRewardStepIncement(bool playParticle, bool isPremium = false);
    public event OnRewardStepIncement OnRewardStepIncementEvent;
    /// <summary>
    /// Called with the room type, how many clients to spawn and the room's total wave number.
    /// </summary>
    public UnityAction<Hospital.DiagRoomType, int, int> onWaveSpawn;
    /// <summary>
    /// Handle of the running CheckWaveCoroutine, kept so it can be killed; null when no loop runs.
    /// </summary>
    private IEnumerator<float> spawnCoroutine;

    /// <summary>
    /// Kills any loop left from an earlier call first, so calling Initialize twice never leaves two
    /// loops spawning the same waves; in visiting mode no loop is started at all.
    /// </summary>
    public void Initialize(bool visitingMode)
    {
        if (spawnCoroutine != null)
        {
            Timing.KillCoroutine(spawnCoroutine);
            spawnCoroutine = null;
        }

        if (!visitingMode)
        {
            spawnCoroutine = Timing.RunCoroutine(CheckWaveCoroutine());
        }
    }

    /// <summary>
    /// Clearing onWaveSpawn first means a loop pass that is already due cannot reach old
    /// subscribers.
    /// </summary>
    public void OnDestroy()
    {
        onWaveSpawn = null;

        if (spawnCoroutine != null)
        {
            Timing.KillCoroutine(spawnCoroutine);
            spawnCoroutine = null;
        }
    }

    /// <summary>
    /// Returns false, doing nothing, while visiting, before the map is rebuilt, when the room does
    /// not exist or when its wave is already open. Otherwise the wave opens only when the client
    /// controller reports no client still waiting to be sent to this room.
    /// </summary>
    public bool OpenWaveIfAllConditionAreFullfiled(DiagRoomType diagRoomType, bool isTutorial)
    {
        if (VisitingController.Instance.IsVisiting || !HospitalAreasMapController.Map.Reconstructed ||
            !HospitalDataHolder.Instance.IsDiagRoomExist(diagRoomType) || IsWaveOpened(diagRoomType))
        {
            return false;
        }

        if (!ReferenceHolder.Get(false).clientController.HasAnyClientNeedToBeSendToDiag(diagRoomType, isTutorial))
        {
            OpenWave(diagRoomType);
            return true;
        }

        return false;
    }

    public bool IsWaveOpened(DiagRoomType diagRoomType)
    {
        return ClientWaveSynchronizer.Instance.IsWaveOpened(diagRoomType);
    }

    public int GetTimeTillNextWaveWillBeAvailable(Hospital.DiagRoomType diagRoomType)
    {
        return ClientWaveSynchronizer.Instance.GetTimeTillWaveWillBeAvailable(diagRoomType);
    }

    public int GetTotalTimeTillNextWaveWillBeAvailable(Hospital.DiagRoomType diagRoomType)
    {
        return ClientWaveSynchronizer.Instance.GetTotalTimeTillWaveWillBeAvailable(diagRoomType);
    }

    /// <summary>
    /// The ad timer is refreshed right after the speed-up so listeners see the new remaining time
    /// at once.
    /// </summary>
    public void SpeedUpNextWaveTime(Hospital.DiagRoomType diagRoomType)
    {
        ClientWaveSynchronizer.Instance.SpeedUpNextWaveTime(diagRoomType);
        UpdateWaveAvailableAd(diagRoomType);
    }

    public void UpdateWaveAvailableAd(Hospital.DiagRoomType diagRoomType)
    {
        ClientWaveSynchronizer.Instance.UpdateWaveAvailableAd(diagRoomType);
    }

    private void OpenWave(Hospital.DiagRoomType diagRoomType)
    {
        ClientWaveSynchronizer.Instance.OpenWave(diagRoomType);
        // The reported number is read after OpenWave, so it reflects the state just set.
        AnalyticsController.instance.ReportClientWaveCompleted(diagRoomType, GetWaveNumber(diagRoomType));
    }

    private void CloseWave(Hospital.DiagRoomType diagRoomType)
    {
        ClientWaveSynchronizer.Instance.CloseWave(diagRoomType);
    }

    /// <summary>
    /// True once the step count reaches or passes the goal, e.g. step 5 with goal 5.
    /// </summary>
    public bool IsWaveRewardAvailable(DiagRoomType diagRoomType)
    {
        return GetCurrentRewardStep(diagRoomType) >= GetMaxRewardStep(diagRoomType);
    }

    /// <summary>
    /// Adds nothing while wave rewards are locked or the goal is already met, so the count stops at
    /// the goal: with goal 5, steps go 3, 4, 5 and then stay at 5 until the reward is collected.
    /// </summary>
    public void IncrementCurrentRewardStep(DiagRoomType diagRoomType, bool isPremium)
    {
        if (AlgorithmHolder.IsWaveRewardUnlocked() && !IsWaveRewardAvailable(diagRoomType))
        {
            ClientWaveSynchronizer.Instance.IncrementCurrentRewardStep(diagRoomType);
            if (OnRewardStepIncementEvent != null)
            {
                OnRewardStepIncementEvent(true, isPremium);
            }
        }
    }

    public void SetCurrentWaveRewardAsCollected(Hospital.DiagRoomType diagRoomType)
    {
        ClientWaveSynchronizer.Instance.SetCurrentWaveRewardAsCollected(diagRoomType);
        if (OnRewardStepIncementEvent != null)
        {
            OnRewardStepIncementEvent(false);
        }
    }

    public int GetCurrentRewardStep(DiagRoomType diagRoomType)
    {
        return ClientWaveSynchronizer.Instance.GetCurrentRewardStep(diagRoomType);
    }

    public int GetWaveNumber(Hospital.DiagRoomType diagRoomType)
    {
        return ClientWaveSynchronizer.Instance.GetWaveNumber(diagRoomType);
    }

    public int GetCurrentRewardAmount(Hospital.DiagRoomType diagRoomType)
    {
        return AlgorithmHolder.GetCurrentRewardAmount(diagRoomType);
    }

    public int GetMaxRewardStep(DiagRoomType diagRoomType)
    {
        return AlgorithmHolder.GetRewardGoal(diagRoomType);
    }

    /// <summary>
    /// Filters the drawer database's room list in place and returns that same list.
    /// </summary>
    public List<Hospital.DiagRoomType> GetAllTreatmentRoomsWithRewardAvailable()
    {
        List<DiagRoomType> diagRoomTypes = HospitalAreasMapController.Map.drawerDatabase.GetAllDiagRooms();
        for (int i = 0; i < diagRoomTypes.Count; i++)
        {
            if (!IsWaveRewardAvailable(diagRoomTypes[i]))
            {
                diagRoomTypes.Remove(diagRoomTypes[i]);
                // Stepping back keeps the index on the element that slid into the removed slot, so
                // no room is skipped.
                i--;
            }
        }

        return diagRoomTypes;
    }

    /// <summary>
    /// A tutorial amount of -1 means no tutorial override. The override is looked up by the room's
    /// total wave number, while the normal amount uses the wave number within the current level.
    /// Either result is raised to at least 1, so a tutorial amount of 0 still spawns one client.
    /// </summary>
    public int GetMaxCurrentWaveClients(Hospital.DiagRoomType diagRoomType)
    {
        int waveNumberPerCurrentLevel = ClientWaveSynchronizer.Instance.GetWaveNumberPerCurrentLevel(diagRoomType);

        var tutorialAmount = TutorialController_MBF.Instance.Database.GetTutorialClientWaveAmount(diagRoomType, ClientWaveSynchronizer.Instance.GetWaveNumber(diagRoomType));
        if (tutorialAmount != -1)
        {
            return Mathf.Max(1, tutorialAmount);
        }

        return Mathf.Max(1, AlgorithmHolder.GetWaveClientAmount(diagRoomType, waveNumberPerCurrentLevel));
    }

    /// <summary>
    /// Builds one slot per reward drawn from ClientWaveRewardRandomizer for this room's treatment
    /// time, choosing a diamond, coin or item view by reward type and a tooltip action per slot.
    /// Each reward's Collect is called while its slot is built, so every call to this method draws
    /// and collects a new set.
    /// </summary>
    public MyBeautyFactory.LootboxRewardSlotData[] GetRewardsData(DiagRoomType diagRoomType)
    {
        int treatmentTime = AlgorithmHolder.GetTreatmentTime(diagRoomType);
        var rewards = ClientWaveRewardRandomizer.GetRewards(treatmentTime);
        MyBeautyFactory.LootboxRewardSlotData[] rewardSlotData = new MyBeautyFactory.LootboxRewardSlotData[rewards.Count];
        for (int i = 0; i < rewards.Count; i++)
        {
            var index = i;
            rewardSlotData[i] = new MyBeautyFactory.LootboxRewardSlotData
            {
                id = index,
                amount = rewards[i].amount,
                giftRewardType = rewards[i].rewardType,
            };

            if (rewards[i].rewardType == GiftRewardType.Diamond)
            {
                rewardSlotData[i].viewStrategy = new MyBeautyFactory.DiamondLootboxRewardSlotViewStrategy();
                rewardSlotData[i].onPointerDown = () =>
                {
                    // The tooltip scale is read from the main canvas when the slot is pressed, not
                    // when the slot is built.
                    var toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Diamond,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription
                    };

                    MyBeautyFactory.ToolTipController.Instance.ShowToolTip(toolTipData);
                };
            }
            else if (rewards[i].rewardType == GiftRewardType.Coin)
            {
                rewardSlotData[i].viewStrategy = new MyBeautyFactory.CoinLootboxRewardSlotViewStrategy();
                rewardSlotData[i].onPointerDown = () =>
                {
                    var toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                        LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription
                    };

                    MyBeautyFactory.ToolTipController.Instance.ShowToolTip(toolTipData);
                };
            }
            else
            {
                rewardSlotData[i].viewStrategy = new MyBeautyFactory.ItemLootboxRewardSlotViewStrategy();
                rewardSlotData[i].rewardIcon = rewards[i].GetSprite();
                rewardSlotData[i].medicineRef = rewards[i].GetRewardMedicineRef();
                // Copied to a local so the tap handler keeps this slot's reference.
                MedicineRef medicineRef = rewardSlotData[i].medicineRef;
                rewardSlotData[i].onPointerDown = () =>
                {
                    var toolTipData = MyBeautyFactory.ToolTipController.Instance.GetProperToolTip(medicineRef);
                    MyBeautyFactory.ToolTipController.Instance.ShowToolTip(toolTipData);
                };
                
                // Economy analytics are sent only for enhanced medicine rewards and for vouchers;
                // other item rewards are not reported here.
                if (rewards[i].GetRewardMedicineRef() !=null && rewards[i].GetRewardMedicineRef().type == MedicineType.Enhanced)
                {
                    AnalyticsController.instance.ReportEconomyEvent(
                        EconomyItem.enhancement, 
                        ResourcesHolder.Get().GetMedicineInfos(rewards[i].GetRewardMedicineRef()).name,
                        rewards[i].amount, 
                        TransactionVector.IN, 
                        EconomyCurrency.Reward, 
                        EconomySource.reward_wave, 
                        0, 
                        TransactionVector.none);
                }
                else if (rewards[i].rewardType == GiftRewardType.Voucher)
                {
                    AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher, 
                        "voucher", 
                        rewards[i].amount, 
                        TransactionVector.IN, 
                        EconomyCurrency.Reward, 
                        EconomySource.reward_wave, 
                        0, 
                        TransactionVector.none);
                }
            }

            rewards[i].Collect();
        }

        return rewardSlotData;
    }

    /// <summary>
    /// Polls every half second for as long as it is not killed. GetAllAvailableWaves may return
    /// null or an empty list, and both mean nothing to spawn on that pass.
    /// </summary>
    private IEnumerator<float> CheckWaveCoroutine()
    {
        while (true)
        {
            var availableWaves = ClientWaveSynchronizer.Instance.GetAllAvailableWaves();
            if (availableWaves != null && availableWaves.Count > 0)
            {
                for (int i = 0; i < availableWaves.Count; i++) //Spawn clients from all available waves
                {
                    var waveNumber = ClientWaveSynchronizer.Instance.GetWaveNumber(availableWaves[i]);
                    // Each due wave spawns its full wave amount and is closed at once, so the
                    // next half-second pass does not spawn it again.
                    InvokeWaveSpawn(availableWaves[i], GetMaxCurrentWaveClients(availableWaves[i]),waveNumber);
                    CloseWave(availableWaves[i]);
                }
            }

            yield return Timing.WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Does nothing when no one is subscribed; the spawned clients come only from subscribers.
    /// </summary>
    public void InvokeWaveSpawn(Hospital.DiagRoomType diagRoomType, int number, int waveNumber)
    {
        if (onWaveSpawn != null)
        {
            onWaveSpawn(diagRoomType, number, waveNumber);
        }
    }
}

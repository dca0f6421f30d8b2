/*
 * Runs the daily reward calendar. On load it restores saved calendar state and decides whether the
 * sequence must restart because a claim day was missed. It then requests or rebuilds the reward
 * config and, when today's reward is unclaimed, prepares the reward popup and waits for a quiet UI
 * to show it. SyncNewConfig only records the reset flags and reports a decision point, and
 * OnConfigSynced later reads those flags, so the two must run in that order. All dates are whole
 * days from GetCurrentDate, and a reward is claimable exactly when today equals the stored claim
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;
using MovementEffects;
using MyBeautyFactory;
using Hospital.Story;

public class CalendarController : MonoBehaviour
{
    private static CalendarController instance;
    [SerializeField]
    private bool OverrideSave;
    [SerializeField]
    private string OverrideSaveText = string.Empty;
    public CalendarSynchronizer synchronizer = new CalendarSynchronizer();

    /// <summary>
    /// Set by SyncNewConfig and read by OnConfigSynced: reset restarts the sequence at day1, and
    /// afterMissingReward makes that restarted day claimable today instead of tomorrow.
    /// </summary>
    private bool reset;
    private bool afterMissingReward;
    private IEnumerator<float> ShowPopupCoroutine;

    /// <summary>
    /// Players below this level skip calendar setup entirely in Initialize.
    /// </summary>
    private int UNLOCK_LEVEL = 3;

    /// <summary>
    /// Seconds in one day, the threshold at which a claim date counts as missed.
    /// </summary>
    private static int DAY_IN_SECONDS = 24 * 60 * 60;

    public static CalendarController Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogWarning("No instance of CalendarController was found on scene!");
            }

            return instance;
        }
    }

    private void Awake()
    {
        // A duplicate keeps the first instance as the singleton and leaves itself unregistered.
        if (instance != null && instance != this)
        {
            Debug.LogWarning("Multiple instances of CalendarController were found!");
            return;
        }

        instance = this;
    }

    public void Initialize(Hospital.Save save)
    {
        if (GameState.Get().actualLevel < UNLOCK_LEVEL)
        {
            return;
        }

        //for debug purposes
        if (OverrideSave)
        {
            // Replaces the saved calendar string before loading, so the loaded state comes from
            // the inspector text.
            save.CalendarData = OverrideSaveText;
        }

        // Loading must come first because the checks below read synchronizer.data, which LoadData
        // replaces.
        synchronizer.LoadData(save);
        // A fresh save keeps the default claim date, which is far more than a day old, so a first
        // run also takes this reset path.
        if (ShouldResetSequenceCosMissingReward())
        {
            SyncNewConfig(reset: true, afterMissingReward: true);
        }
        else if (!HasConfig())
        {
            SyncNewConfig();
        }
        else
        {
            // Clearing the flags stops a reset left from an earlier sync from rewinding a valid
            // sequence.
            reset = false;
            afterMissingReward = false;
            OnConfigSynced();
        }
    }

    private void SyncNewConfig(bool reset = false, bool afterMissingReward = false)
    {
        this.reset = reset;
        this.afterMissingReward = afterMissingReward;

        AnalyticsController.instance.ReportDecisionPoint(DecisionPoint.calendar_config,
            new Dictionary<string, object>()
            {
                { "first_calendar_sequence_passed", synchronizer.data.IsFirstCalendarSequencePassed }
            });
    }

   
    /// <summary>
    /// When configDownloaded is true, the loaded CalendarConfig.rawData is stored into the save
    /// lists; when false, CalendarConfig is rebuilt from those lists. Cast&lt;string&gt; needs
    /// every raw value to be a string, or the enumeration throws.
    /// </summary>
    public void OnConfigSynced(bool configDownloaded = false)
    {
        if (configDownloaded)
        {
            synchronizer.data.ConfigKeys = new List<string>(CalendarConfig.rawData.Keys);
            synchronizer.data.ConfigValues = new List<object>(CalendarConfig.rawData.Values).Cast<string>().ToList<string>();
        }
        else
        {
            CalendarConfig.Initialize(synchronizer.data.GetRewardData());
        }

        if (reset)
        {
            // The default claim date means no sequence has run yet. The passed flag is therefore
            // false during the first sequence and true for every later one.
            bool IsFirstSequencePassed = IsFirstSequence();
            synchronizer.data.IsFirstCalendarSequencePassed = !IsFirstSequencePassed;
            // After a miss, the restarted day1 is claimable today (offset 0); otherwise it starts
            // tomorrow.
            synchronizer.data.CurrentDayClaimDate = GetCurrentDate(afterMissingReward ? 0 : 1);
            synchronizer.data.CurrentDayClaimKey = CalendarConfig.Days.day1;
        }

        if (IsRewardToClaim())
        {
            DailyRewardInitializer drc = UIManager.onGetPanelReference(UiPanel.DailyRewardPopup).GetComponent<DailyRewardInitializer>();
            drc.Initialize();
            // Stops any earlier wait so only one popup coroutine runs.
            KillCoroutine();
            ShowPopupCoroutine = Timing.RunCoroutine(ShowPopup());
        }
    }

    /// <summary>
    /// Polls until three things hold: the UI stack is empty or holds only one tutorial avatar
    /// panel, no other popup coroutine has started, and the tutorial is off or not on
    /// flowers_intro. It then shows the popup and ends. A loop that fails only the tutorial check
    /// re-checks after 1 s; other failed loops take 1.5 s.
    /// </summary>
    private IEnumerator<float> ShowPopup()
    {
        while (true)
        {
            yield return Timing.WaitForSeconds(1f);
            if (UIManager.isStackEmpty() || (UIManager.stackCount() == 1 &&
                (UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarPanel) || UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarSidePanel))))
            {
                if (!GameState.Get().IsShowingPopupCoroutineStarted())
                {
                    if (!TutorialValues_MBF.IsTutorialEnabled() ||
                        (TutorialValues_MBF.IsTutorialEnabled() && (TutorialController_MBF.Instance.CurrentStep == null ||
                        TutorialController_MBF.Instance.CurrentStep.StepTag != StepTag.flowers_intro)))
                    {
                        UIManager.onShowPanel(UiPanel.DailyRewardPopup);
                        break;
                    }
                    continue;
                }
            }

            yield return Timing.WaitForSeconds(.5f);
        }
    }

    public void KillCoroutine()
    {
        if (ShowPopupCoroutine != null)
        {
            Timing.KillCoroutine(ShowPopupCoroutine);
            ShowPopupCoroutine = null;
        }
    }

    public void CollectCurrentReward(List<GiftReward> rewards)
    {
        if (!IsRewardToClaim())
        { 
            Debug.LogError("No reward to claim");
            return;
        }

        ClaimReward(synchronizer.data.CurrentDayClaimKey, rewards);
        // Advances to the next day key and makes it claimable tomorrow.
        synchronizer.data.CurrentDayClaimKey = CalendarConfig.GetNextDay(synchronizer.data.CurrentDayClaimKey);
        synchronizer.data.CurrentDayClaimDate = GetCurrentDate(dayOffset: 1);

        // When the next key comes back as day1, the sequence has wrapped. The saved config is
        // dropped and a new one is requested without reset, so the claim date set above stays
        // tomorrow.
        if (synchronizer.data.CurrentDayClaimKey == CalendarConfig.Days.day1)
        {
            synchronizer.data.ConfigKeys = null;
            synchronizer.data.ConfigValues = null;
            SyncNewConfig();
        }
    }

    private void ClaimReward(CalendarConfig.Days day, List<GiftReward> rewards)
    {
        Debug.LogError("Reward claimed: " + day.ToString());

        foreach (GiftReward rew in rewards)
        {
            rew.Collect();
        }
    }

    public void Save(Hospital.Save save)
    {
        synchronizer.SaveData(save);
    }

    private bool IsFirstSequence()
    {
        // The Data default claim date marks a save that has never started a sequence.
        return new DateTime(1970, 1, 1, 0, 0, 0).Equals(synchronizer.data.CurrentDayClaimDate);
    }

    public bool IsRewardToClaim()
    {
        // Without loaded data it falls back to the default date, which today's date won't match on
        // a normal clock, so nothing is claimable.
        DateTime time = synchronizer.data != null ? synchronizer.data.CurrentDayClaimDate : new DateTime(1970, 1, 1, 0, 0, 0);
        return GetCurrentDate().Equals(time);
    }

    private bool ShouldResetSequenceCosMissingReward()
    {
        DateTime time = synchronizer.data.CurrentDayClaimDate;
        DateTime currentTime = GetCurrentDate();

        // Example: a stored claim date of tomorrow gives -86400 s and no reset. A claim date of
        // yesterday gives 86400 s, and the sequence resets.
        return (currentTime - time).TotalSeconds >= DAY_IN_SECONDS;
    }

    private bool HasConfig()
    {
        // Both lists must be present, non-empty and the same length so keys pair with values by
        // position.
        return synchronizer.data.ConfigKeys != null &&
               synchronizer.data.ConfigValues != null &&
               synchronizer.data.ConfigKeys.Count > 0 &&
               synchronizer.data.ConfigValues.Count > 0 &&
               synchronizer.data.ConfigKeys.Count == synchronizer.data.ConfigValues.Count;
    }

    /// <summary>
    /// Formats now plus dayOffset with the date-only format and parses it back, dropping the time
    /// of day. A call at 14:30 yields midnight of that day, so Equals and subtraction compare whole
    /// days.
    /// </summary>
    private DateTime GetCurrentDate(int dayOffset = 0)
    {
        return DateTime.ParseExact(DateTime.Now.AddDays(dayOffset).ToString(CalendarSynchronizer.FORMAT, CultureInfo.InvariantCulture), CalendarSynchronizer.FORMAT, CultureInfo.InvariantCulture);
    }

}

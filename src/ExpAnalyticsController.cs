/*
 * Reports experience funnel analytics at fixed experience steps on chosen levels, each point only
 * once. While enabled it listens for experience changes; for a level in targetLevels it steps from
 * 0 to the current experience and reports every point the cache has not yet recorded.
 */
using System.Collections.Generic;
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public class ExpAnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Maps a level to its experience step size.
    /// </summary>
    private Dictionary<int, int> targetLevels = new Dictionary<int, int>()
    {
        {4, 5},
    };

    private void OnEnable()
    {
        NotificationCenter.Instance.ExpAmountChanged.Notification += ExpAmountChanged_Notification;
    }

    private void OnDisable()
    {
        NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
    }

    public void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
    {
        if(!targetLevels.ContainsKey(eventArgs.level))
        {
            return;
        }

        int step = targetLevels[eventArgs.level];

        // For level 4 with expOnLevel 12, step 5 gives points 0, 5 and 10.
        for(int i = 0;i <= eventArgs.expOnLevel; i += step)
        {
            TryNotifyExpOnLevel(i, eventArgs.level);
        }
    }

    private void TryNotifyExpOnLevel(int exp, int level)
    {
        if(CacheManager.IsExpLoggedOnLevel(level, exp))
        {
            return;
        }

        CacheManager.SaveExpLogingOnLevel(level, exp);

        AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.Exp.ToString(), exp, $"lvl_{level}_exp_{exp}", null);
    }
}

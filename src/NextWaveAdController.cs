/*
 * Keeps a per-room flag saying whether a rewarded next-wave ad offer is showing, and tells
 * listeners when that flag changes. Initialize, outside visiting mode, subscribes to the next-wave
 * timer and the wave-spawn event and starts a one-second polling coroutine. A timer tick with
 * little time left adds a room entry set to the current ad availability. Polling then flips that
 * value as availability changes, and a spawned wave or a finished ad removes the entry. The
 * dictionary is the shared state, and OnDestroy or IsoDestroy undoes the subscriptions and stops
 * the polling.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using MovementEffects;

public class NextWaveAdController : MonoBehaviour
{
    /// <summary>
    /// Threshold used when RelaxHutTimersConfig.timersValues is null. At 0, an entry is only added
    /// once the remaining time has gone below zero.
    /// </summary>
    public static int DEFAULT_AD_DURATION = 0;

    public delegate void OnRefreshState(DiagRoomType diagRoomType);
    public event OnRefreshState onRefreshState;

    /// <summary>
    /// A present key means the offer window is open for that room, and its value says whether an ad
    /// was available at the last check. An absent key means there is no offer.
    /// </summary>
    Dictionary<DiagRoomType, bool> adActiveServices = new Dictionary<DiagRoomType, bool>();
    IEnumerator<float> checkAdReadyCoroutine;

    /// <summary>
    /// Called only after a stored flag changes, or when an entry that is true is added or removed,
    /// so listeners get no repeats for unchanged state.
    /// </summary>
    private void InvokeOnRefreshState(DiagRoomType diagRoomType)
    {
        Debug.LogError($"Refresh for {diagRoomType}");
        RefreshBadgeInServiceRoom(diagRoomType);
        if (onRefreshState != null)
        {
            onRefreshState(diagRoomType);
        }
    }

    /// <summary>
    /// Entries are cleared, and the old coroutine is killed before a new one starts, so a repeated
    /// call does not leave two polling loops running.
    /// </summary>
    public void Initialize(bool visitingMode)
    {
        adActiveServices.Clear();
        if (!visitingMode)
        {
            NotificationCenter.Instance.NextWaveTimer.Notification += NextWaveTimer_Notification;

            ReferenceHolder.Get(false).clientController.OnClientWaveSucessfullySpawned += ClientController_OnClientWaveSucessfullySpawned;

            KillCheckAdReadyCoroutine();
            checkAdReadyCoroutine = Timing.RunCoroutine(CheckAdReadyCoroutine());
        }
    }

    /// <summary>
    /// The after-ad action is registered before ShowAd. Finishing the ad therefore removes the
    /// room's entry, notifying listeners if it was true, and only then calls onRewardPlayer.
    /// </summary>
    public void ShowAdForService(DiagRoomType diagRoomType, UnityEngine.Events.UnityAction<DiagRoomType> onRewardPlayer = null)
    {
        AdsController.instance.SetActionAfterAdFinished(() =>
        {
            RemoveAdActiveForService(diagRoomType);
            if (onRewardPlayer != null)
            {
                onRewardPlayer(diagRoomType);
            }
        });
        AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_next_wave, null, null);
    }

    public bool IsAdEnabledForService(DiagRoomType diagRoomType)
    {
        return adActiveServices.ContainsKey(diagRoomType) && adActiveServices[diagRoomType];
    }

    private void RefreshBadgeInServiceRoom(DiagRoomType diagRoomType)
    {
    }

    private bool IsAdAvailable()
    {
        return AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_next_wave, false);
    }

    enum Action
    {
        ADD = 0,
        DELETE,
        REFRESH
    }

    /// <summary>
    /// ADD notifies only when the new entry is true, since a false entry shows nothing. DELETE
    /// reads the flag before removing the entry, so listeners hear of it only if they saw an active
    /// offer. REFRESH touches existing keys only: an entry stored false while an ad becomes
    /// available is set true and fires one notification, and equal values fire nothing.
    /// </summary>
    private void CheckForRefreshState(DiagRoomType diagRoomType, Action action)
    {
        bool isAdAvailable = IsAdAvailable();
        switch (action)
        {
            case Action.ADD:
                {
                    if (adActiveServices.ContainsKey(diagRoomType) && adActiveServices[diagRoomType])
                    {
                        InvokeOnRefreshState(diagRoomType);
                    }
                    break;
                }
            case Action.DELETE:
                {
                    if (adActiveServices.ContainsKey(diagRoomType))
                    {
                        var changeToInvoke = adActiveServices[diagRoomType];
                        adActiveServices.Remove(diagRoomType);
                        if (changeToInvoke)
                        {
                            InvokeOnRefreshState(diagRoomType);
                        }
                    }
                    break;
                }
            case Action.REFRESH:
                {
                    if (adActiveServices.ContainsKey(diagRoomType) && adActiveServices[diagRoomType] != isAdAvailable)
                    {
                        adActiveServices[diagRoomType] = isAdAvailable;
                        InvokeOnRefreshState(diagRoomType);
                    }
                    break;
                }
        }
    }

    private void RemoveAdActiveForService(DiagRoomType diagRoomType)
    {
        if (adActiveServices.ContainsKey(diagRoomType))
        {
            Debug.LogError("Ad hide for " + diagRoomType);
            CheckForRefreshState(diagRoomType, Action.DELETE);
        }
    }

    void KillCheckAdReadyCoroutine()
    {
        if (checkAdReadyCoroutine != null)
        {
            Timing.KillCoroutine(checkAdReadyCoroutine);
            checkAdReadyCoroutine = null;
        }
    }

    /// <summary>
    /// Runs until killed and rechecks every entry each second. Indexing with ElementAt instead of
    /// foreach keeps no enumerator open while REFRESH writes values back into the dictionary.
    /// </summary>
    IEnumerator<float> CheckAdReadyCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < adActiveServices.Count; i++)
            {
                CheckForRefreshState(adActiveServices.ElementAt(i).Key, Action.REFRESH);
            }
            yield return Timing.WaitForSeconds(1f);
        }
    }

    private void ClientController_OnClientWaveSucessfullySpawned(DiagRoomType diagRoomType, int amount, int waveNumber)
    {
        RemoveAdActiveForService(diagRoomType);
    }

    /// <summary>
    /// Adds a room only while it has no entry, so later ticks of the same countdown are ignored
    /// until the entry is removed. Example: totalDuration 60 and currentDuration 50 leave 10, and
    /// with a threshold of 15 the room is added.
    /// </summary>
    private void NextWaveTimer_Notification(NextWaveEventArgs eventArgs)
    {
        if (!adActiveServices.ContainsKey(eventArgs.treatmentType) && (eventArgs.totalDuration - eventArgs.currentDuration) < GetTimeLeftToShowAd())
        {
            adActiveServices.Add(eventArgs.treatmentType, IsAdAvailable());
            Debug.LogError("Ad enable for " + eventArgs.treatmentType);
            CheckForRefreshState(eventArgs.treatmentType, Action.ADD);
        }
    }

    int GetTimeLeftToShowAd()
    {
        return RelaxHutTimersConfig.timersValues == null ? DEFAULT_AD_DURATION : RelaxHutTimersConfig.timersValues.NextWaveAdDuration;
    }

    public void IsoDestroy()
    {
        OnDestroy();
    }

    /// <summary>
    /// Mirrors Initialize: it clears the entries, detaches both handlers and stops polling.
    /// IsoDestroy routes to the same teardown.
    /// </summary>
    private void OnDestroy()
    {
        adActiveServices.Clear();
        NotificationCenter.Instance.NextWaveTimer.Notification -= NextWaveTimer_Notification;
        ReferenceHolder.Get(false).clientController.OnClientWaveSucessfullySpawned -= ClientController_OnClientWaveSucessfullySpawned;
        KillCheckAdReadyCoroutine();
    }
}

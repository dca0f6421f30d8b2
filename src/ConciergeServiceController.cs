/*
 * Drives the concierge service on top of ConciergeServiceSynchronizer, which holds the saved
 * order. State is derived, not stored: an order is in progress while the saved pack has items and
 * a tier above zero. It is ready to collect once server time reaches the order's start stamp plus
 * the tier's cooldown. Every change the controller makes is announced through the static
 * OnServiceStateChanged event. A polling coroutine re-announces ReadyToCollect while the order
 * waits to be collected.
 */
using MovementEffects;
using MyBeautyFactory.BoxOpening;
using System.Collections.Generic;
using UnityEngine;
using static UnlockableData;

public class ConciergeServiceController
{
    public delegate void OnServiceOrder(ConciergeServiceOrderState state);
    public static event OnServiceOrder OnServiceStateChanged;

    public enum ConciergeServiceOrderState
    {
        Default = 0,
        WaitingForPlayerOrder = 1,
        InProgress = 2,
        ReadyToCollect = 3,
        Tutorial = 4,
    }

    public delegate void OnUIbuttonPressed();
    public static event OnUIbuttonPressed OnButtonPressed;

    IEnumerator<float> checkCoroutine;

    /// <summary>
    /// Kills any earlier poll first, so repeated calls never leave two running. In visiting mode no
    /// poll runs, but listeners still get the current state.
    /// </summary>
    public void Initialize(bool visitingMode)
    {
        if (checkCoroutine != null)
        {
            Timing.KillCoroutine(checkCoroutine);
            checkCoroutine = null;
        }

        if (!visitingMode)
        {
            checkCoroutine = Timing.RunCoroutine(CheckOrderCoroutine());
        }

        if (OnServiceStateChanged != null)
        {
            OnServiceStateChanged(GetCurreServiceOrderState());
        }
    }

    public void OnDestroy()
    {
        if (checkCoroutine != null)
        {
            Timing.KillCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
    }

    /// <summary>
    /// Randomizes the rewards, then stores them, which raises the tier's counter and stamps the
    /// start time before InProgress is broadcast.
    /// </summary>
    public void MakeOrder(int tierID, List<MedicineRef> itemsToOrder)
    {
        List<GiftReward> order = ConciergeOrderRandomizer.GetOrder(tierID, itemsToOrder);

        ConciergeServiceSynchronizer.Instance.MakeOrder(tierID, order);

        if (OnServiceStateChanged != null)
        {
            OnServiceStateChanged(ConciergeServiceOrderState.InProgress);
        }

        AnalyticsController.instance.ReportConciergeOrder(DeltaDNAEvent.concierge_order_placed);
        Debug.LogError("Make Order");
    }

    /// <summary>
    /// Zeroing the start stamp makes the end time equal the bare cooldown, which lies in the past
    /// for any current server time, so the state becomes ReadyToCollect.
    /// </summary>
    public void SpeedUpOrder()
    {
        ConciergeServiceSynchronizer.Instance.SpeedUpOrder();

        if (OnServiceStateChanged != null)
        {
            OnServiceStateChanged(ConciergeServiceOrderState.ReadyToCollect);
        }
        Debug.LogError("Speed Up Order");
    }

    /// <summary>
    /// Returns the pack's own list object, not a copy, so changes to it change the saved order.
    /// </summary>
    public List<GiftReward> GetOrderedItems()
    {
        return ConciergeServiceSynchronizer.Instance.GetOrderedItems();
    }

    public ConciergeServiceOrderState GetCurreServiceOrderState()
    {
        if (ConciergeServiceSynchronizer.Instance.IsOrderInProgress 
            && ConciergeServiceSynchronizer.Instance.CurrentServiceTier > 0)
        {
            if (ServerTime.getTime() >= GerServiceOrderEndTimestamp())
            {
                return ConciergeServiceOrderState.ReadyToCollect;
            }
            return ConciergeServiceOrderState.InProgress;
        }

        return ConciergeServiceOrderState.WaitingForPlayerOrder;
    }

    public int GetTimeTillServiceOrderWillBeFinished()
    {
        if (ConciergeServiceSynchronizer.Instance.IsOrderInProgress 
            && ConciergeServiceSynchronizer.Instance.CurrentServiceTier > 0)
        {
            // Clamped so that a finished order reports 0 rather than a negative count.
            return Mathf.Clamp(GerServiceOrderEndTimestamp() - System.Convert.ToInt32(ServerTime.getTime()), 0, int.MaxValue);
        }
        return 0;
    }

    public void ResetOrderedItems()
    {
        ConciergeServiceSynchronizer.Instance.ResetOrderedItems();

        if (OnServiceStateChanged != null)
        {
            OnServiceStateChanged(ConciergeServiceOrderState.WaitingForPlayerOrder);
        }
    }

    int GerServiceOrderEndTimestamp()
    {
        // Example: a start stamp of 1000 and a tier cooldown of 600 give an end of 1600, and the
        // order turns ready once server time reaches 1600.
        return ConciergeServiceSynchronizer.Instance.CurrentServiceTimer + AlgorithmHolder.GetServiceOrderCooldown(ConciergeServiceSynchronizer.Instance.CurrentServiceTier);
    }

    public static void TriggerButtonEvent()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }
    }

    public BaseBoxModel GetReward(BoxAssetsDatabase.BoxAssetsType box, System.Action onSaveAction, System.Action onCloseAction = null)
    {
        return new StandardBoxModel(
            box,
            I2.Loc.ScriptLocalization.Get("GIFT_SYSTEM/GIFT_CHAPTER_NAME"),
            null,
            GetOrderedItems(),
            onSaveAction,
            onCloseAction,
            true);
    }

    /// <summary>
    /// Fires ReadyToCollect every half second for as long as the order stays uncollected, so
    /// listeners must tolerate repeats.
    /// </summary>
    IEnumerator<float> CheckOrderCoroutine()
    {
        while (true)
        {
            if (GetCurreServiceOrderState() == ConciergeServiceOrderState.ReadyToCollect)
            {
                if (OnServiceStateChanged != null)
                {
                    OnServiceStateChanged(ConciergeServiceOrderState.ReadyToCollect);
                }
            }
            yield return Timing.WaitForSeconds(0.5f);
        }
    }

    #region debug
    public void dev_SpeedUpOrder()
    {
        ConciergeServiceSynchronizer.Instance.SpeedUpOrder();
    }
    #endregion
}

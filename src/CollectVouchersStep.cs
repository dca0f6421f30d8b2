/*
 * Points a hand at the concierge until the tutorial voucher collection notification arrives, then
 * advances. The pointer is shown when a panel closes and leaves the UI stack empty. It is hidden
 * when the enhanced concierge popup opens, so it appears only while no panel covers the map.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectVouchersStep : BaseTutorialStep
{
    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.TutorialVouchersCollected.Notification += new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(TutorialVouchersCollected_Notification);
        UIComponent.OnClosed += new Action<UiPanel>(UIComponent_OnClosed);
        UIComponent.OnShow += new Action<UiPanel>(UIComponent_OnShow);
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.EnhancedConciergePopup)
        {
            ShowArrowOnConcierge(false);
        }
    }

    /// <summary>
    /// Fires for every closing panel; only an empty stack brings the pointer back.
    /// </summary>
    private void UIComponent_OnClosed(UiPanel panel)
    {
        if (UIManager.isStackEmpty.Invoke())
        {
            ShowArrowOnConcierge(true);
        }
    }

    private void TutorialVouchersCollected_Notification(BaseNotificationEventArgs eventArgs)
    {
        set.SetNextStep();
    }

    /// <summary>
    /// True shows the pointer on the first Concierge found, or nothing if there is none; false
    /// hides it.
    /// </summary>
    private void ShowArrowOnConcierge(bool show)
    {
        if (show)
        {
            Concierge concierge = UnityEngine.GameObject.FindObjectOfType<Concierge>();
            if (concierge != null)
            {
                TutorialUIController_MBF.Instance.ShowIndictator(concierge.gameObject, Vector3.zero, false, false, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideInGameIndicator();
        }
    }

    public override void OnDestroy()
    {
        // The pointer is hidden before the handlers are removed, so none is left on screen after
        // the step ends.
        ShowArrowOnConcierge(false);
        NotificationCenter.Instance.TutorialVouchersCollected.Notification -= new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(TutorialVouchersCollected_Notification);
        UIComponent.OnClosed -= new Action<UiPanel>(UIComponent_OnClosed);
        UIComponent.OnShow -= new Action<UiPanel>(UIComponent_OnShow);
        base.OnDestroy();
    }
}

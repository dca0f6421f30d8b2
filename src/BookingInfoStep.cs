/*
 * Guides the player to the booking panel inside the service popup, and advances the tutorial set
 * when the service counter popup opens or the service popup closes. The step's condition is that
 * the service popup is visible. It counts as met at once if that popup is already active, and
 * otherwise when the popup's OnShowed event arrives.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class BookingInfoStep : BaseTutorialStep
{
    /// <summary>
    /// Offset of the arrow from the booking panel's RectTransform.
    /// </summary>
    private readonly Vector2 arrowPosition = new Vector2(-117f, 66);
    protected override void SubscribeToCompleteNotification()
    {
        ShowArrow(true);
        // Either handler below can advance the set, whichever of the two panel events comes first.
        UIComponent.OnClose += UIComponent_OnClose;
        UIComponent.OnShow += UIComponent_OnShow;
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.ServiceCounterPopup)
            set.SetNextStep();
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup)
            set.SetNextStep();
    }

    protected override void SubscribeToConditionNotification()
    {
        var uiPanel = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        // Checking activeSelf covers a popup that was open before this call, so OnShowed is hooked
        // only when the popup is not open yet.
        if (uiPanel.gameObject.activeSelf)
        {
            SetConditionFulified();
        }
        else
        {
            UIComponent.OnShowed += UIComponent_OnShowed;
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup)
        {
            SetConditionFulified();
        }
    }

    protected override bool HasCondition()
    {
        return true;
    }

    private void ShowArrow(bool show)
    {
        if (show)
        {
            ServiceHoverInitializer popupURef = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            var bookingPanel = popupURef.GetBookingPanel();
            // No arrow is drawn when the popup has no booking panel.
            if (bookingPanel != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(bookingPanel.GetComponent<RectTransform>(), arrowPosition,
                                                   stepInfo.uiArrowData.scale, 45f, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ShowArrow(false);
        // This is harmless even if OnShowed was never added, because removing an absent handler
        // from a C# event does nothing.
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClose -= UIComponent_OnClose;
        UIComponent.OnShow -= UIComponent_OnShow;
    }
}

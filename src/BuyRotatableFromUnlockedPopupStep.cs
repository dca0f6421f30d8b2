/*
 * Leads the player to buy a rotatable object through the locked-feature popup, completing when
 * building starts on the object with the step's target tag. While the popup is closed, a hand
 * indicator sits on the rotatable on the map. When the popup opens for that same object, the
 * indicator is hidden and an arrow is drawn on the confirm button, and closing the popup swaps
 * them back. Every popup handler first checks the popup's tag, so a popup shown for a different
 * object leaves the indicators alone.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class BuyRotatableFromUnlockedPopupStep : BaseTutorialStep
{
    readonly Vector2 arrowPosition = new Vector2(-165f, -11f);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.StartBuilding.Notification += StartBuilding_Notification;
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClose += UIComponent_OnClose;
    }

    private void PinArrowToRotatable()
    {
        // The object is looked up by tag on each call, and nothing is pinned when it is not on the
        // map.
        var rot = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag, false);
        if (rot != null)
            TutorialUIController_MBF.Instance.ShowIndictator(rot, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        // OnShow hides the map indicator as the popup starts opening, while the confirm arrow
        // waits for OnShowed.
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectRotatable())
        {
            HideInGameIndicator();
        }
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectRotatable())
        {
            ShowArrowOnConfirmButton(false);
            PinArrowToRotatable();
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectRotatable())
        {
            ShowArrowOnConfirmButton(true);
        }
    }

    private bool IsTargetingCorrectRotatable()
    {
        MireTra.LockedFeaturePopupInitializer popupURef = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<MireTra.LockedFeaturePopupInitializer>();
        // Returns false when the popup lacks the initializer or its additionalData is unset.
        return popupURef != null && popupURef.additionalData != null && popupURef.additionalData.RotatableTag == stepInfo.CameraTargetRotatableObjectTag;
    }

    private void ShowArrowOnConfirmButton(bool show)
    {
        if (show)
        {
            MireTra.LockedFeaturePopup popup = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<MireTra.LockedFeaturePopup>();
            if (popup == null)
                return;
            ButtonUI2 confirmButton = popup.GetConfirmButton();
            if (confirmButton == null)
                return;
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(confirmButton.GetComponent<RectTransform>(), arrowPosition,
                                               stepInfo.uiArrowData.scale, 45f, TutorialUIController_MBF.HandAnimType.point_down);
        }
        else
        {
            HideUiIndicator();
        }
    }

    private void StartBuilding_Notification(FinishedBuildingEventArgs eventArgs)
    {
        if (eventArgs.Obj.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            set.SetNextStep();
        }
    }

    protected override void PostShowStep()
    {
        var popup = UIManager.onGetPanelReference(UiPanel.LockedFeature);

        // The confirm arrow needs the popup to be active, on the UI stack and aimed at this
        // object. In any other case the map indicator is pinned instead.
        if (popup.activeSelf && UIManager.isPanelOnStack(UiPanel.LockedFeature) && IsTargetingCorrectRotatable())
        {
            ShowArrowOnConfirmButton(true);
        }
        else
        {
            PinArrowToRotatable();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.StartBuilding.Notification -= StartBuilding_Notification;
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClose -= UIComponent_OnClose;
        // Both kinds of indicator are cleared, since either may be showing when the step ends.
        ShowArrowOnConfirmButton(false);
        HideInGameIndicator();
    }
}

/*
 * Leads the player to unlock a static building (boutique, enhancement shop or concierge house)
 * through the locked-feature popup, and advances when that feature's status changes to unlocking.
 * While the popup is closed, a map indicator sits on the building. While the popup is open for the
 * matching feature, an arrow sits on its confirm button. The step's staticRoom is mapped both to a
 * LockedFeature and to a scene object, and a concierge unlock step sends the set back if the
 * concierge is already unlocked.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class BuyStaticFromUnlockedPopupStep : BaseTutorialStep
{
    readonly Vector2 arrowPosition = new Vector2(-175f, -54f);
    /// <summary>
    /// GetPrevStep argument used to leave a concierge step whose feature is already unlocked.
    /// </summary>
    const int SKIP_STATIC_STEP = 0;

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.LockedFeatureStatusChanged.Notification += LockedFeatureStatusChanged_Notification;
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClose += UIComponent_OnClose;
    }

    private void LockedFeatureStatusChanged_Notification(LockedFeatureEventArgs eventArgs)
    {
        // Both conditions must hold: the feature matches this step's room and the status is
        // unlocking. Other statuses for the same feature do not advance the step.
        if (MapStaticObjectToLockedFeature() == eventArgs.lockedFeture && eventArgs.status == UnlockableData.FeatureStatus.unlocking)
        {
            set.SetNextStep();
        }
    }

    private void PinArrowToStaticObject()
    {
        GameObject staticRoom = GetStaticRoomGameObject();
        // Nothing is pinned when the room has no object in the scene, for example when
        // FindObjectOfType finds no instance.
        if (staticRoom == null)
            return;

        TutorialUIController_MBF.Instance.ShowIndictator(staticRoom, Vector3.zero, false, false, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private bool IsTargetingCorrectStaticObject()
    {
        MireTra.LockedFeaturePopupInitializer popupURef = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<MireTra.LockedFeaturePopupInitializer>();
        // The popup is matched by its LockedFeature, not by an object tag.
        return popupURef != null && popupURef.additionalData != null && popupURef.additionalData.LockedFeature == MapStaticObjectToLockedFeature();
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectStaticObject())
        {
            HideInGameIndicator();
        }
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectStaticObject())
        {
            ShowArrowOnConfirmButton(false);
            PinArrowToStaticObject();
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.LockedFeature && IsTargetingCorrectStaticObject())
        {
            ShowArrowOnConfirmButton(true);
        }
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
                                               stepInfo.uiArrowData.scale, 90f, TutorialUIController_MBF.HandAnimType.point_down);
        }
        else
        {
            HideUiIndicator();
        }
    }

    protected override void PostShowStep()
    {
        // For example, a concierge_house_unlock step with the concierge already unlocked jumps
        // back to the step chosen by SKIP_STATIC_STEP and returns without drawing any arrow. The
        // return runs even when no such step exists.
        if (stepInfo.StepTag == StepTag.concierge_house_unlock && ReferenceHolder.Get(false).
            unlockableStaticsController.GetFeatureUnlockingStatus(LockedFeature.concierge) == UnlockableData.FeatureStatus.unlocked)
        {
            var prevStep = GetPrevStep(SKIP_STATIC_STEP);
            if (prevStep != null)
            {
                set.SetStep(prevStep, false);
            }
            return;
        }

        var popup = UIManager.onGetPanelReference(UiPanel.LockedFeature);

        if (popup.activeSelf && UIManager.isPanelOnStack(UiPanel.LockedFeature) && IsTargetingCorrectStaticObject())
        {
            ShowArrowOnConfirmButton(true);
        }
        else
        {
            PinArrowToStaticObject();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClose -= UIComponent_OnClose;
        NotificationCenter.Instance.LockedFeatureStatusChanged.Notification -= LockedFeatureStatusChanged_Notification;
        // These are cleared after unsubscribing, so no handler can draw an indicator again
        // afterwards.
        ShowArrowOnConfirmButton(false);
        HideInGameIndicator();
    }

    LockedFeature MapStaticObjectToLockedFeature()
    {
        // Any staticRoom other than the three listed falls back to beautique.
        switch (stepInfo.staticRoom)
        {
            case StaticRoom.Boutique:
                return LockedFeature.beautique;
            case StaticRoom.EnhancementShop:
                return LockedFeature.cosmeticStore;
            case StaticRoom.ConciergeHouse:
                return LockedFeature.concierge;
            default:
                return LockedFeature.beautique;
        }
    }

    GameObject GetStaticRoomGameObject()
    {
        switch (stepInfo.staticRoom)
        {
            case StaticRoom.Boutique:
                // The boutique is reached through the map's pharmacy field, while the other two
                // rooms are found in the scene by type.
                return HospitalAreasMapController.Map.pharmacy.gameObject;
            case StaticRoom.EnhancementShop:
                var retailShop = Object.FindObjectOfType<RetailShop>();
                return retailShop == null ? null : retailShop.gameObject;
            case StaticRoom.ConciergeHouse:
                var conceirge = Object.FindObjectOfType<Concierge>();
                return conceirge == null ? null : conceirge.gameObject;
            default:
                // A null here makes PinArrowToStaticObject skip the indicator.
                return null;
        }
    }
}

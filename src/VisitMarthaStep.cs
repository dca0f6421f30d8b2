/*
 * Leads the player to one specific avatar in the social screen. Before the screen opens, an arrow
 * points at the HUD friends button. While the screen shows, the arrow moves to the avatar matching
 * CognitoEntry.wiseID and is re-resolved when friend cards are recycled. The screen starting to
 * close hides the avatar arrow, and once it has closed the button arrow returns. Clicking a social
 * card whose message equals that id advances the set.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class VisitMarthaStep : BaseTutorialStep {

    /// <summary>
    /// Offset for the friends-button arrow.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(92, 30);
    /// <summary>
    /// Offset for the arrow above the avatar card.
    /// </summary>
    readonly Vector2 arrowPositionAvatarCard = new Vector2(0, 65);

    protected override void SubscribeToCompleteNotification() {
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClose += UIComponent_OnClose;
        UIComponent.OnClosed += UIComponent_OnClosed;

        NotificationCenter.Instance.SocialCardClicked.Notification += SocialCardClicked_Notification;
        NotificationCenter.Instance.FriendCardRecycled.Notification += FriendCardRecycled_Notification;
    }

    /// <summary>
    /// The arrow is re-resolved against the avatar object found now.
    /// </summary>
    private void FriendCardRecycled_Notification(BaseNotificationEventArgs eventArgs) {
        UpdateAvatarState(true);
    }

    private void SocialCardClicked_Notification(BaseNotificationEventArgs eventArgs) {
        // Only a message equal to CognitoEntry.wiseID advances the set; other clicks are ignored.
        if (CognitoEntry.wiseID.Equals(eventArgs.message)) {
            set.SetNextStep();
        }
    }

    /// <summary>
    /// Fires after the social screen has closed, when the HUD button is visible again.
    /// </summary>
    private void UIComponent_OnClosed(UiPanel panel) {
        if (panel == UiPanel.SocialScreen) {
            UpdateFriendsButtonState(true);
        }
    }

    /// <summary>
    /// Fires as the social screen starts closing, so the avatar arrow is removed before the screen
    /// is gone.
    /// </summary>
    private void UIComponent_OnClose(UiPanel panel) {
        if (panel == UiPanel.SocialScreen) {
            UpdateAvatarState(false);
        }
    }

    private void UIComponent_OnShow(UiPanel panel) {
        if (panel == UiPanel.SocialScreen) {
            UpdateFriendsButtonState(false);
        } else if (panel == UiPanel.DialoguePopup && stepInfo.StepInfoType == StepInfoType.InGamePopup) {
            TutorialUIController_MBF.Instance.HideInGamePopup();
        }
    }

    private void UIComponent_OnShowed(UiPanel panel) {
        if (panel == UiPanel.SocialScreen) {
            UpdateAvatarState(true);
        }
    }

    protected override void PostShowStep() {
        UpdateFriendsButtonState(true);
    }

    void UpdateAvatarState(bool showIndicator) {
        if (showIndicator) {
            MireTra.SocialInitializer socialInitializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<MireTra.SocialInitializer>();
            GameObject o = socialInitializer.GetAvatarGameObject(CognitoEntry.wiseID);
            // No avatar object exists for that id, so any arrow is hidden instead of shown.
            if (o == null) {
                HideUiIndicator();
            } else {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(o.GetComponent<RectTransform>(), arrowPositionAvatarCard, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle);
            }

        } else {
            HideUiIndicator();
        }
    }

    void UpdateFriendsButtonState(bool showIndicator) {
        if (showIndicator) {
            HUDPanelUI hudpanelUI = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();

            // Uses a fixed -45f angle, while the avatar arrow takes stepInfo.uiArrowData.angle.
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(hudpanelUI.GetFriendsButton().GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -45f);
        } else {
            HideUiIndicator();
        }
    }

    /// <summary>
    /// Indicators are hidden before the base cleanup, and every handler is removed afterwards.
    /// </summary>
    public override void OnDestroy() {
        UpdateFriendsButtonState(false);
        UpdateAvatarState(false);
        base.OnDestroy();

        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClose -= UIComponent_OnClose;
        UIComponent.OnClosed -= UIComponent_OnClosed;

        NotificationCenter.Instance.SocialCardClicked.Notification -= SocialCardClicked_Notification;
        NotificationCenter.Instance.FriendCardRecycled.Notification -= FriendCardRecycled_Notification;
    }
}

/*
 * Runs two client-card tutorial steps chosen by step tag. For level_6_client_card_info, it grants
 * one unit of a base elixir if the player has none, and focuses a vignette on the treatment slots
 * each time the client card is shown. For level_6_client_card_info_enhancements, it focuses the
 * enhanced section, either immediately if the card is already open or when the card is shown. It
 * then plays the tray animation after a delay and advances when an enhanced hover opens.
 */
using MyBeautyFactory;
using UnityEngine;

public class VignetteStep : DelayedArrowTutorialStep {

    /// <summary>
    /// Arrow offset above the enhanced shelf button.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(0, 60);

    protected override void PostShowStep() {
        switch (stepInfo.StepTag) {
            case StepTag.level_6_client_card_info:
                MedicineRef orDefault = MedicineRef.Parse("BaseElixir(10)");
                // Grants a unit only when the count is exactly zero, so showing the step again
                // does not add a second unit.
                if (GameState.Get().GetCureCount(orDefault) == 0) {
                    GameState.Get().AddResource(orDefault, 1, _sendAnalytics: true, EconomySource.Tutorial);
                }
                break;

            case StepTag.level_6_client_card_info_enhancements:
                ClientCardV3UI clientCardV3UI = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3UI>();

                // The card is already open at step start, so its OnShowed event has already fired;
                // the focus and tray animation start here instead.
                if (clientCardV3UI != null && clientCardV3UI.gameObject.activeSelf) {
                    AnimToEnhancedSection();

                    ClientCardV3Initializer clientCardV3Initializer = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                    if (clientCardV3Initializer != null) {
                        clientCardV3Initializer.StartAnimWithDelay("tray_in", 1.3f);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Both handlers are removed whichever tag this step had. Removing a handler that was never
    /// added has no effect.
    /// </summary>
    public override void OnDestroy() {
        UIComponent.OnShowed -= UIComponent_OnShowed;
        NotificationCenter.Instance.HoverOpened.Notification -= HoverOpened_Notification;

        ShowArrow(false);

        base.OnDestroy();
    }

    /// <summary>
    /// Each tag listens to only one event source.
    /// </summary>
    protected override void SubscribeToCompleteNotification() {
        switch (stepInfo.StepTag) {
            case StepTag.level_6_client_card_info:
                UIComponent.OnShowed += UIComponent_OnShowed;
                break;

            case StepTag.level_6_client_card_info_enhancements:
                NotificationCenter.Instance.HoverOpened.Notification += HoverOpened_Notification;
                break;
        }
    }

    private void HoverOpened_Notification(HoverNotificationEventArgs eventArgs) {
        // The focus vignette is closed before advancing, so it does not stay on screen into the
        // next step.
        if (eventArgs.HoverType == SimpleUI.HoverType.Enhanced && stepInfo.StepTag == StepTag.level_6_client_card_info_enhancements) {
            UIManager.onClosePanel(UiPanel.TutorialFocusVignette);
            set.SetNextStep();
        }
    }

    private void UIComponent_OnShowed(UiPanel panel) {
        if (panel == UiPanel.ClientCardNew) {

            switch (stepInfo.StepTag) {
                case StepTag.level_6_client_card_info:
                    AnimToGifts(TutorialFocusVignetteAnimationCurveType.LargeScale);
                    break;

                case StepTag.level_6_client_card_info_enhancements:
                    // Skipped while the focus vignette is already on the stack, so reopening the
                    // card does not restart the focus and animation.
                    if (!UIManager.isPanelOnStack(UiPanel.TutorialFocusVignette)) {
                        AnimToEnhancedSection();

                        ClientCardV3Initializer clientCardV3Initializer = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                        if (clientCardV3Initializer != null) {
                            clientCardV3Initializer.StartAnimWithDelay("tray_in", 1.3f);
                        }
                    }
                    break;
            }
        }
    }

    void AnimToGifts(TutorialFocusVignetteAnimationCurveType curve) {
        ClientCardV3UI cardV2 = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3UI>();
        if (cardV2 == null) {
            return;
        }
        RectTransform rectTransform = cardV2.treatmentSlotsPanel.gameObject.GetComponent<RectTransform>();
        if (rectTransform == null) {
            return;
        }
        // The rect starts at (-20, 135) and uses the slots panel's width and 1.7 times its height.
        // For example, a 400x200 panel gives a 400x340 rect.
        ShowVignette(new Rect(-20, 135, rectTransform.rect.width * 1f, rectTransform.rect.height * 1.7f), curve);
    }

    void AnimToEnhancedSection() {
        // Uses a fixed rect, then starts the count for the delayed arrow.
        ShowVignette(new Rect(-22, -197, 930, 560), TutorialFocusVignetteAnimationCurveType.SmallBounce);
        StartCounting();
    }

    protected override float GetArrowDelay() {
        return 1f;
    }

    bool arrowEnabled = false;

    void ShowArrow(bool show, ButtonUI button = null) {
        if (show) {
            // button must be non-null when show is true. Hiding ignores it.
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(button.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale);
        } else {
            HideUiIndicator();
        }
    }

    /// <summary>
    /// Draws the shelf arrow only while arrowEnabled is true. A missing card, info popup or button
    /// stops it without showing anything.
    /// </summary>
    protected override void ShowDelayedIndicator() {

        if (!arrowEnabled) {
            return;
        }

        ClientCardV3UI cardV2 = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3UI>();
        if (cardV2 == null) {
            return;
        }
        CCV3TreatmentInfoPanelUI infoPanel = cardV2.treatmentInfoPanel.GetPopup();

        if (infoPanel == null) {
            return;
        }
        ButtonUI btn = infoPanel.enhancedShelfButton;
        if (btn == null) {
            return;
        }
        ShowArrow(true, btn);

    }

}

/*
 * Makes the player close the panel named in the step info, and points a hand arrow at the market
 * screen's close button after a 10 second delay. The condition is met once that panel is open,
 * either immediately or on its first OnShowed event, and the step completes when that panel starts
 * closing. The market screen's global market button is disabled from PostShowStep until OnDestroy,
 * which turns it back on.
 */
using UnityEngine;

public class ClosePopupStep: BaseTutorialStep {
	/// <summary>
	/// Seconds left before the arrow appears; OnUpdate counts it down only while checkingTimer is
	/// set.
	/// </summary>
	float timer;
	bool checkingTimer;

    readonly Vector2 arrowPosition = new Vector2(-50, -105);

    protected override void SubscribeToCompleteNotification()
    {
        UIComponent.OnClose += UIComponent_OnClose;
    }

	void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == stepInfo.panel)
            set.SetNextStep();
    }

    void SetGetGlobalOffersButtonAstive(bool isActive)
    {
        MireTra.MarketScreenUI marketScreenUI = UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MireTra.MarketScreenUI>();
        marketScreenUI.SetGlobalMarketButtonActive(isActive);
    }
    
    protected override void SubscribeToConditionNotification()
    {
        GameObject go = UIManager.onGetPanelReference(stepInfo.panel);
        // A panel that is already open raises no OnShowed event, so the condition is fulfilled
        // immediately.
        if (go.activeSelf) {
            SetConditionFulified();
        } else {
            UIComponent.OnShowed += UIComponent_OnShowed;
        }
    }

    void UpdateIndicatorVisibility(bool show)
    {
        if (show)
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(GetExitButton().gameObject.GetComponent<RectTransform>(), arrowPosition,
                        stepInfo.uiArrowData.scale, angle: 135, handAnimType: TutorialUIController_MBF.HandAnimType.point_down);
        else
            HideUiIndicator();
    }

    void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == stepInfo.panel) {
            // Unsubscribes on the first match, so this handler fulfils the condition at most once.
            UIComponent.OnShowed -= UIComponent_OnShowed;
            SetConditionFulified();
        }
    }

    protected override void PostShowStep()
    {
        SetGetGlobalOffersButtonAstive(false);

        // With the delay of 10, the arrow appears after 10 seconds of accumulated frame time; a
        // delay of 0 or less never starts the timer.
        if (GetBaseDelay() > 0) {
            timer = GetBaseDelay();
            checkingTimer = true;
        }
    }

    public override void OnUpdate()
    {
        if (checkingTimer) {
            timer -= Time.deltaTime;
            // Clearing the flag after showing means the arrow is requested only once.
            if (timer <= 0) {
                UpdateIndicatorVisibility(true);
                checkingTimer = false;
            }
        }
    }

    protected override bool HasCondition()
    {
        return true;
    }

    public override void OnDestroy()
    {
        // This passes false, which hides the arrow during teardown.
        UpdateIndicatorVisibility(false);
        SetGetGlobalOffersButtonAstive(true);

        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClose -= UIComponent_OnClose;

        base.OnDestroy();
    }

	float GetBaseDelay()
	{
		return 10;
	}

	ButtonUI GetExitButton()
	{
		MireTra.MarketScreenUI marketScreenController = UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MireTra.MarketScreenUI>();
		return marketScreenController.closeButton;
	}
}

/*
 * Waits for its configured panel to be shown, marks the step's condition fulfilled, then advances
 * when that panel closes. For the level_6_client_card_info_2 tag, it also frames the gift area
 * with a vignette and an arrow. That tag advances early if the gift info popup opens, and skips
 * the step entirely when the tutorial client is absent. OnDestroy removes the listeners, hides the
 * arrow and closes the vignette panel.
 */
using UnityEngine;
using MyBeautyFactory;

public class OpenClosePopupStep : BaseTutorialStep
{
	private const long clientID = 100L;

	private readonly Vector2 arrowPosition = new Vector2(305f, -145f);

	public OpenClosePopupStep() : base()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		UIComponent.OnClose += UIComponent_OnClose;
		if (stepInfo.StepTag == StepTag.level_6_client_card_info_2)
		{
			ShowVignette(new Rect(440f, 139f, 320f, 320f), TutorialFocusVignetteAnimationCurveType.LargeScale);
			UpdateGiftBoxArrow(true);
		}
	}

	private void UIComponent_OnClose(UiPanel panel)
	{
		if (panel == stepInfo.panel)
		{
			set.SetNextStep();
		}
	}

	protected override void SubscribeToConditionNotification()
	{
		// The skip happens before the show listeners are added, so a missing client leaves them
		// unregistered.
		if (stepInfo.StepTag == StepTag.level_6_client_card_info_2 && !ReferenceHolder.Get().clientController.IsClientWithIDExist(clientID))
		{
			TutorialUIController_MBF.Instance.HideInGamePopup();
			set.SetNextStep();
			return;
		}
		UIComponent.OnShowed += UIComponent_OnShowed;
		UIComponent.OnShow += UIComponent_OnShow;
	}

	private void UIComponent_OnShow(UiPanel panel)
	{
		if (panel == UiPanel.GiftInfoPopUp  && stepInfo.StepTag == StepTag.level_6_client_card_info_2)
		{
			set.SetNextStep();
		}
	}

	private void UIComponent_OnShowed(UiPanel panel)
	{
		if (panel == stepInfo.panel)
		{
			// Fulfils the condition on the showed event; completion still waits for the panel to
			// close.
			SetConditionFulified();
		}
	}

	private void UpdateGiftBoxArrow(bool show)
	{
		if (show)
		{
			ClientCardV3UI card = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3UI>();
			if (card == null)
			{
				return;
			}
			// The arrow targets the treatment slots panel, offset by arrowPosition and rotated 135
			// degrees.
			GameObject giftBox = card.treatmentSlotsPanel.gameObject;
			if (giftBox == null)
			{
				return;
			}
			TutorialUIController_MBF.Instance.ShowTutorialArrowUI(giftBox.GetComponent<RectTransform>(),
			                                                      arrowPosition,
			                                                      stepInfo.uiArrowData.scale,
			                                                      135f,
			                                                      TutorialUIController_MBF.HandAnimType.point_down);
		}
		else
		{
			HideUiIndicator();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		UIComponent.OnClose -= UIComponent_OnClose;
		UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UpdateGiftBoxArrow(false);
        UIManager.onClosePanel.Invoke(UiPanel.TutorialFocusVignette);
	}

	protected override bool HasCondition()
	{
		return true;
	}

}

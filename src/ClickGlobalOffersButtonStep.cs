/*
 * Points a hand at the global offers button on the market screen and advances the tutorial set
 * when that button's click notification arrives. The arrow is drawn each time the market screen is
 * shown. Closing the market inside a QuestTutorialSet clears the set's current step. Handlers are
 * added in SubscribeToCompleteNotification and removed in OnDestroy, which hides the arrow first.
 */
using MyBeautyFactory;
using MireTra;

public class ClickGlobalOffersButtonStep : BaseTutorialStep
{
	/// <summary>
	/// Offset of the arrow below the button's RectTransform.
	/// </summary>
	private readonly UnityEngine.Vector2 arrowPosition = new UnityEngine.Vector2(0, -130.0f);

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		UIComponent.OnShowed += UIComponent_OnShowed;
		UIComponent.OnClose += UIComponent_OnClose;
		NotificationCenter.Instance.OnGlobalOffersButtonClicked.Notification += OnGlobalOffersButtonClicked_Notification;
	}
	#endregion

	#region OnGlobalOffersButtonClicked_Notification
	private void OnGlobalOffersButtonClicked_Notification(BaseNotificationEventArgs eventArgs)
	{
		set.SetNextStep();
	}
	#endregion

	#region UIComponent_OnClose
	/// <summary>
	/// For any other set type, closing the market leaves the current step in place.
	/// </summary>
	private void UIComponent_OnClose(UiPanel panel)
	{
		if (panel == UiPanel.MarketScreen)
		{
			if (set is QuestTutorialSet)
			{
				set.CurrentStep = null;
			}
		}
	}
	#endregion

	#region UIComponent_OnShowed
	private void UIComponent_OnShowed(UiPanel panel)
	{
		if (panel == UiPanel.MarketScreen)
		{
			ShowArrow(true);
		}
	}
	#endregion

	#region ShowArrow
	private void ShowArrow(bool show)
	{
		if (show)
		{
			TutorialUIController_MBF.Instance.ShowTutorialArrowUI(GetGlobalOffersButton().gameObject.GetComponent<UnityEngine.RectTransform>(), arrowPosition,
				stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
		}
		else
		{
			HideUiIndicator();
		}
	}
	#endregion

	#region GetGlobalOffersButton
	/// <summary>
	/// Resolves the button through the market panel on every call rather than caching it.
	/// </summary>
	private TogglableButtonUI GetGlobalOffersButton()
	{
		MarketScreenUI market = UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MarketScreenUI>();
		return market.globalMarketButton;
	}
	#endregion

	#region OnDestroy
	public override void OnDestroy()
	{
		ShowArrow(false);

		UIComponent.OnShowed -= UIComponent_OnShowed;
		UIComponent.OnClose -= UIComponent_OnClose;
		NotificationCenter.Instance.OnGlobalOffersButtonClicked.Notification -= OnGlobalOffersButtonClicked_Notification;

		base.OnDestroy();
	}
	#endregion
}

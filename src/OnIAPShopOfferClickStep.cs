/*
 * Guides the player to one offer in the in-app shop. After the step shows, it starts the delay
 * countdown. When the delayed indicator fires, it finds the offer card whose ID matches the step's
 * package ID, points a hand arrow at it and scrolls the shop to it. The step advances when the
 * shop popup closes or the show-ad-for-diamonds button is clicked; OnDestroy unsubscribes both and
 * hides the arrow.
 */
using SimpleUI;
using UnityEngine;
using Hospital;
using MyBeautyFactory;
using UnityEngine.UI;

public class OnIAPShopOfferClickStep : DelayedArrowTutorialStep
{
	private readonly Vector2 arrowPosition = new Vector2(-135f, -405f);

	public OnIAPShopOfferClickStep()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		UIComponent.OnClose += UIComponent_OnClose;
		NotificationCenter.Instance.OnClickShowAdInShopDiamonds.Notification += OnClickShowAdInShopDiamonds_Notification;
	}

	private void OnClickShowAdInShopDiamonds_Notification(BaseNotificationEventArgs eventArgs)
	{
		set.SetNextStep();
	}

	protected override void PostShowStep()
	{
		StartCounting();
	}

	private void UIComponent_OnClose(UiPanel panel)
	{
		if (panel == UiPanel.IAPShopPopup)
		{
			set.SetNextStep();
		}
	}

	private void UpdateShowOnOffer(bool show)
	{
		if (show)
		{
			OfferUICard[] offerCards = FindObjectsOfType<OfferUICard>();

			// Only the first card with a matching ID gets the arrow; if none matches, nothing is
			// shown.
			for (int i = 0; i < offerCards.Length; i++)
			{
				if (offerCards[i].ID == stepInfo.iapShopPacakgeID)
				{
					GameObject iapOffer = offerCards[i].gameObject;
					TutorialUIController_MBF.Instance.ShowTutorialArrowUI(iapOffer.GetComponent<RectTransform>(),
					                                                      arrowPosition,
					                                                      stepInfo.uiArrowData.scale,
					                                                      45f,
					                                                      TutorialUIController_MBF.HandAnimType.point_down);
					SetScrollRectPosition(iapOffer);
					break;
				} 
			}
		}
		else
		{
			HideUiIndicator();
		}
	}

	private void SetScrollRectPosition(GameObject cardGameObject)
	{
		// The card's position among its siblings drives the scroll offset; the method stops early
		// if there is no container or ScrollRect above the card.
		int index = cardGameObject.transform.GetSiblingIndex();
		Transform cardsContainer = cardGameObject.transform.parent;
		if (cardsContainer == null)
		{
			return;
		}
		int containerSize = cardsContainer.childCount;
		Transform scrollRectContainer = cardsContainer.parent;
		if (scrollRectContainer == null)
		{
			return;
		}
		ScrollRect scrollRectObject = scrollRectContainer.GetComponent<ScrollRect>();
		if (scrollRectObject == null)
		{
			return;
		}
		// Example: index 2 of 8 cards gives 3/8 = 0.375, while the first card pins the scroll to
		// 0.
		scrollRectObject.horizontalNormalizedPosition = index == 0? 0f : (float)(index+1)/(float)containerSize;
	}

	public override void OnDestroy()
	{
		UIComponent.OnClose -= UIComponent_OnClose;
		NotificationCenter.Instance.OnClickShowAdInShopDiamonds.Notification -= OnClickShowAdInShopDiamonds_Notification;
		UpdateShowOnOffer(false);
		base.OnDestroy();
	}

	protected override void ShowDelayedIndicator()
	{
		UpdateShowOnOffer(true);
	}
}

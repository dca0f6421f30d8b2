/*
 * Opens the enhanced shop: builds the screen data, picks a basic or concierge view strategy, fills
 * the offers list from every enhanced medicine, stores the caller's close callback and shows the
 * panel. A purchase removes diamonds, plays particles and adds the items, then either updates the
 * bought card's count or rebuilds the list when no card for it existed. Exit closes the panel and
 * runs the stored callback, so the back and concierge actions clear it first to switch screens
 * without firing it.
 */
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
	public class EnhancedShopInitializer : MonoBehaviour
	{
		private const string BASIC_TIER_NAME = "CONCIERGE_BASIC"; 
		private const string SPECIAL_TIER_NAME = "CONCIERGE_SPECIAL"; 
		private const string FINEST_TIER_NAME = "CONCIERGE_FINEST";
		
		private UnityAction onClose;

		[SerializeField] private EnhancedShopController shopController;
		
		
		public enum ShopViewType
		{
			Concierge,
			Basic
		}


		public void Open(UnityAction onClose = null, List<MedicineRef> enhancementsToBounce = null, ShopViewType shopView = ShopViewType.Basic)
		{
			// Back and concierge share this action. It does nothing unless the concierge feature
			// is unlocked; otherwise it closes the shop and opens the concierge popup or the
			// delivery popup, depending on the current service order state, and states not listed
			// open nothing.
			UnityAction action = () =>
			{
                var conciergeFeatureUnlockingStatus = ReferenceHolder.Get().unlockableStaticsController
                    .GetFeatureUnlockingStatus(HospitalAreasMapController.Map.concierge.GetLockedFeatureType());
                if (conciergeFeatureUnlockingStatus != UnlockableData.FeatureStatus.unlocked)
				{
					return;
				}

				// Cleared before Exit so the caller's close callback is not run when moving to
				// another concierge screen.
				this.onClose = null;
				Exit();
				switch(ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState())
				{
					case ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder:
					case ConciergeServiceController.ConciergeServiceOrderState.Tutorial:

						EnhancedConciergeInitializer enhancedConciergeInitializer = UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup).GetComponent<EnhancedConciergeInitializer>();

						if (enhancedConciergeInitializer)
						{
							enhancedConciergeInitializer.Open();							
						}
						break;

					case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
					case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:

						EnhancedDeliveryInitializer enhancedDeliveryInitializer = UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponent<EnhancedDeliveryInitializer>();
						if (enhancedDeliveryInitializer)
						{
							enhancedDeliveryInitializer.Open();							
						}
						break;		
				}
				

			};
			
			EnhancedShopData data = new EnhancedShopData
			{
				onExitButton = ()=> 
				{
					Exit();
				},
				onBackButton = action,
				onConciergerButton = action,
				screenTitle = ScriptLocalization.Get("CONCIERGE_STORED_TITLE"),
				diamontsAmount = GameState.Get().DiamondAmount.ToString(),
				ticketsAmount = GameState.Get().VoucherAmount.ToString(),
				touchVouchersToolTipHandlerDownAction = ()=>
				{ 
					InfographicsScreenInitializer infographicsScreenInitializer = UIManager.onGetPanelReference(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();
					infographicsScreenInitializer.Open(InfographicType.Voucher, () => { infographicsScreenInitializer.Exit(); });
				},
				touchVouchersToolTipHandlerUp = null
			};

			// Concierge view strategy for ShopViewType.Concierge, the base strategy for Basic.
			data.viewStrategy = shopView == ShopViewType.Basic
			    ? new EnhancedShopBaseViewStrategy()
			    : (EnhancedShopBaseViewStrategy) new EnhancedShopConciergeViewStrategy();
			
			shopController.Initialize(data);
			
			// Offers are set after the controller is given its data, since the list is reached
			// through the controller's UI.
			SetOffers(enhancementsToBounce);
			
			// Exit reads this field, so each Open replaces the previous callback, including with
			// null.
			this.onClose = onClose;
			
			UIManager.onShowPanel(UiPanel.EnhancedShopPopup);
		}

		private void SetOffers(List<MedicineRef> enhancementsToBounce = null)
		{
			// A null list means no card bounces.
			if(enhancementsToBounce == null)
			{
				enhancementsToBounce = new List<MedicineRef>();
			}
			
			EnhancedOffersScrollPanelManager offersPanel = shopController.GetOffersPanel();
			// The list is emptied before refilling, so calling SetOffers again rebuilds every card
			// rather than appending.
			offersPanel.ClearScroll();
			
			List<MedicineDatabaseEntry> medicines = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced);
			bool useMissingResourcesUI = AlgorithmHolder.IsEnhancementShopMissingResourcesEnabled();

			foreach (var enhancement in medicines)
			{
				var _medInfo = enhancement;
				MedicineRef medicine = enhancement.GetMedicineRef();
				Transform parentTransfrom = UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>();

				ToolTipData tooltipData = new ToolTipData(parentTransfrom.localScale)
				{
					isUseTranslatedTitle = true,
					toolTipType = ToolTipType.PlainTextDescription,
					ToolTipTitleTranslated = ResourcesHolder.Get().GetNameForCure(medicine),
					LongTextDescriptionKey = GetTooltipBody(((EnhancedResourceInfo)enhancement).descriptionKey, ((EnhancedResourceInfo)enhancement).tier)
				};
				
				EnhancedOfferData data = new EnhancedOfferData
				{
					offerAmount = GameState.Get().GetCureCount(medicine).ToString(),
					offerIcon = ResourcesHolder.Get().GetSpriteForCure(medicine),
					offerName = ResourcesHolder.Get().GetNameForCure(medicine),
					price = enhancement.DiamondPrice.ToString(),
					viewStrategy = new EnhancedOfferPanelViewStrategy(),
					medicine = medicine,
					enhancedTier = ((EnhancedResourceInfo)enhancement).tier,
					toolTipData = tooltipData,
					triggerName = enhancementsToBounce.Contains(medicine) ? "bounce" : null
				};

				// With the missing-resources option on, a tap opens a purchase confirmation and no
				// tooltip is shown; with it off, the card has no click action, and a press shows
				// the tooltip until release.
				if (useMissingResourcesUI)
				{
					data.onClick = () =>
					{
						OnBuyButtonClick(medicine, _medInfo);
					};
					data.onPointerDown = null;
					data.onPointerUp = null;
				}
				else
				{
					data.onClick = null;
					data.onPointerDown = () =>
					{
						ToolTipController.Instance.ShowToolTip(tooltipData);
					};
					data.onPointerUp = () =>
					{
						ToolTipController.Instance.HideToolTip();
					};
				}
                        
				offersPanel.AddView(data);
			}
		}
		
		private void OnBuyButtonClick(MedicineRef medicine,  MedicineDatabaseEntry medInfo)
		{
			ConfirmationPopupInitializer confirmationPopupInitializer = UIManager.onGetPanelReference(UiPanel.ConfirmationPopup).GetComponent<ConfirmationPopupInitializer>();
			confirmationPopupInitializer.Initialize(new ConfirmationPopupInitializer.EnhancedItemParams
			{
				medicine = medicine,
				medicineInfo = medInfo,
				action = (amount, totalPrice) => { Buy(medicine, medInfo, amount, totalPrice); }
			});
		}

		private void Buy(MedicineRef medicine, MedicineDatabaseEntry medInfo, int amount, int cost)
		{
			// The card is looked up before the items are added, so a null result marks a medicine
			// that had no card yet.
			var medicineOffer = GetOffer(medicine);
			GameState.Get().RemoveDiamonds(cost, EconomySource.BuyEnhancedItemInShop);

			if (medicineOffer != null)
			{
				ReferenceHolder.Get().giftSystem.CreateItemUsed(
					medicineOffer.GetPopup().gameObject.transform.position + new Vector3(-9, -130),
					cost, 
					0f, 
					Vector3.one * 1.6f, 
					Vector3.one * 1.6f, 
					ReferenceHolder.Get().giftSystem.particleSprites[1]
				);
			}

			var curAmount = GameState.Get().GetCureCount(medicine);
			ReferenceHolder.Get().giftSystem.CreateGiftParticle(
				SimpleUI.GiftType.NonStoragableItem, 
				Camera.main.ScreenToWorldPoint(Input.mousePosition), 
				amount,
				0f,
				1.75f,
				Vector3.one,
				Vector3.one,
				ResourcesHolder.Get().GetSpriteForCure(medicine),
				null,
				null,
				true
			);

			GameState.Get().AddResource(medicine, amount, true, EconomySource.BuyEnhancedItemInShop);
			if (medicineOffer == null)//first enhancement
			{
				// Without a card to update, the whole list is rebuilt; no bounce list is passed,
				// so no card bounces afterwards.
				SetOffers();
			}
			else
			{
				// Both the card data and its label get the new count, so the data stays in step
				// with what is shown.
				var count = GameState.Get().GetCureCount(medicine);
				medicineOffer.data.offerAmount = count.ToString();
				medicineOffer.GetPopup().SetOfferAmountLabel(count.ToString());	
			}
			
			shopController.SetCurrencyAmount(GameState.Get().DiamondAmount.ToString());
		}

		public SmartUI.IItemViewHolder<EnhancedOfferData, EnhancedOfferPanelUI> GetOffer(MedicineRef medicine)
		{
			EnhancedOffersScrollPanelManager offersPanel = shopController.GetOffersPanel();

			// Medicines are matched by their string form; the first card with an equal string is
			// returned, or null if none matches.
			foreach (var offer in offersPanel.GetViews())
			{
				if(medicine.ToString().Equals(offer.data.medicine.ToString()))
				{
					return offer;
				}
			}

			return null;
		}

		public void Exit()
		{
			UIManager.onClosePanel(UiPanel.EnhancedShopPopup);
			if(onClose != null)
			{
				onClose();
			}
		}

		private string GetTooltipBody(string descriptionKey, int tier)
		{
			string tierColor = string.Empty;
			string tierName = string.Empty;

			// Tier 1 is basic, tier 2 is special, and any other value, including 0 or 3, falls to
			// finest.
			switch (tier)
			{
				case 1:
					tierColor = "#78b4f7";
					tierName = ScriptLocalization.Get(BASIC_TIER_NAME);
					break;

				case 2:
					tierColor = "#ffb941";
					tierName = ScriptLocalization.Get(SPECIAL_TIER_NAME);
					break;

				default:
					tierColor = "#be64ff";
					tierName = ScriptLocalization.Get(FINEST_TIER_NAME);
					break;
			}

			// Example: tier 2 yields the localized description, a blank line, then the localized
			// special tier name wrapped in a color tag with the tier 2 color.
			return string.Format("{0}\n\n<color={1}>{2}</color>", ScriptLocalization.Get(descriptionKey), tierColor,
				tierName);
		}
	}
}

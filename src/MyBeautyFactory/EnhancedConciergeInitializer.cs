/*
 * Drives the concierge popup. Open picks a screen from the tutorial condition and the service
 * order state, and each screen method builds a fresh EnhancedConciergeData with a view strategy,
 * strings and callbacks, then passes it to the controller. Picking a base offer switches that same
 * data object to the tier strategy and fills the tier offer slots. Picking a slot arms the ticket
 * button, which pays in vouchers, or goes through the missing-resources popup, before placing the
 * order and opening the delivery popup. _data is shared across these steps, so later steps edit
 * and resend whatever the last screen method created.
 */
namespace MyBeautyFactory
{
    using I2.Loc;
    using MireTra;
    using Newtonsoft.Json;
    using SimpleUI;
    using SmartUI;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    public class EnhancedConciergeInitializer : MonoBehaviour
    {
        [SerializeField]
        private EnhancedConciergeController conciergeController;

        private EnhancedConciergeData _data;

        /// <summary>
        /// The numeric values match the int tiers used by medicine entries and by AlgorithmHolder
        /// calls; GetImageBg turns them into array indexes by subtracting one.
        /// </summary>
        public enum TierType
        {
            Basic = 1,
            Special = 2,
            Finest = 3
        }

        public void Open()
        {
            // Open does nothing while VisitingController reports a visit.
            if (Hospital.VisitingController.Instance.IsVisiting)
            {
                return;
            }

            TutorialController_MBF.Instance.StopDelayedOpenCoroutine();

            // The tutorial variant takes priority over the order state. Otherwise
            // WaitingForPlayerOrder and any unlisted state show offer selection, while InProgress
            // and ReadyToCollect go straight to the delivery popup.
            if (TutorialConditions_MBF.IsFulfilled(new ShowConciergeTutorialViewVariantCondition()))
            {
                TutorialCollectVoucherView();
            }
            else
            {
                switch (ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState())
                {
                    case ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder:
                        TakePlayerOrderView();
                        break;
                    case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
                    case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:
                        OpenDeliveryPopup();
                        break;
                    default:
                        TakePlayerOrderView();
                        break;
                }
            }
        }

        /// <summary>
        /// Tutorial screen: it uses the tutorial strategy, sets a collect-vouchers action instead
        /// of filling offers, and leaves BackButtonAction null.
        /// </summary>
        private void TutorialCollectVoucherView()
        {
            _data = new EnhancedConciergeData();
            _data.viewStrategy = new EnhancedConciergeTutorialViewStategy();
            _data.diamontsAmount = GameState.Get().DiamondAmount.ToString();
            _data.ticketsAmount = GameState.Get().VoucherAmount.ToString();
            _data.speechBubbleText = ScriptLocalization.Get("TUTORIAL_V2/COLLECT_ORDER_VOUCHERS");
            // Closes this popup first, then opens the shop panel in its Basic view.
            _data.InfoButtonAction = delegate { Exit(); UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>().Open(shopView: EnhancedShopInitializer.ShopViewType.Basic); };
            _data.CloseButtonAction = delegate { Exit(); };
            
            // TakePlayerOrderView runs first and replaces _data and the shown screen, so
            // CollectVouchers then updates the ticket label on the new screen.
            _data.CollectVouchersAction = delegate { TakePlayerOrderView(); CollectVouchers(); };
            _data.touchVouchersToolTipHandlerDownAction = delegate { OpenInfographic(); };
            _data.touchVouchersToolTipHandlerUpAction = null;
            

            conciergeController.Initialize(_data);
            UIManager.onShowPanel(UiPanel.EnhancedConciergePopup);
        }

        private void CollectVouchers()
        {
            var voucherAmount = AlgorithmHolder.GetTutorialVoucherAmount();
            NotificationCenter.Instance.TutorialVouchersCollected.Invoke(new BaseNotificationEventArgs(null));
            GameState.Get().AddResource(ResourceType.Voucher, voucherAmount, EconomySource.Tutorial, false);
            AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher, "voucher", voucherAmount, TransactionVector.IN, EconomyCurrency.Reward, EconomySource.reward_tutorial, 0, TransactionVector.none);
            // The label first shows the count from before the grant: with 10 vouchers and a grant
            // of 5, GameState now holds 15 but the label shows 10.
            conciergeController.SetTicketsAmount(GameState.Get().VoucherAmount - voucherAmount);
            var refButton = conciergeController.GetCollectVoucherButton();

            // With no button to start from, the label jumps straight to the new total. Otherwise a
            // voucher particle starts at the button, and the last delegate argument sets the label
            // to the new total, 15 in the example above.
            if (refButton == null) conciergeController.SetTicketsAmount(GameState.Get().VoucherAmount);
            else ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.VoucherMainUI, refButton.gameObject, voucherAmount, 0f, 1.75f, Vector3.one, Vector3.one, ResourcesHolder.Get().voucherSprite, null, delegate { conciergeController.SetTicketsAmount(GameState.Get().VoucherAmount); }, false);
        }

        /// <summary>
        /// Builds the base offer screen from scratch and discards any earlier _data. The back
        /// button reruns this method, which resets the popup to tier selection.
        /// </summary>
        private void TakePlayerOrderView()
        {
            _data = new EnhancedConciergeData();
            _data.viewStrategy = new EnhancedConciergeBaseViewStategy();
            _data.diamontsAmount = GameState.Get().DiamondAmount.ToString();
            _data.ticketsAmount = GameState.Get().VoucherAmount.ToString();
            _data.speechBubbleText = ScriptLocalization.Get("CONCIERGE_SELECT_CLASS");
            _data.touchVouchersToolTipHandlerDownAction = delegate { OpenInfographic(); };
            _data.touchVouchersToolTipHandlerUpAction = null;
            
            _data.CloseButtonAction = delegate { Exit(); };
            _data.BackButtonAction = delegate { TakePlayerOrderView(); };
            _data.InfoButtonAction = delegate { Exit(); UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>().Open(shopView: EnhancedShopInitializer.ShopViewType.Basic); };

            SetOffers(_data);
            //Initialize base offer popup
            conciergeController.Initialize(_data);

            GameObject conciergePopup = UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup);
            if (conciergePopup != null)
            {
                UIManager.onShowPanel(UiPanel.EnhancedConciergePopup);
            }
        }

        /// <summary>
        /// Fills each base offer card with the ticket cost, formatted cooldown and medicine badge
        /// for its own tier. It also gives the card's button a closure that turns this screen into
        /// the tier screen.
        /// </summary>
        private void SetOffers(EnhancedConciergeData data)
        {
            //Setup base offer UI
            for (int i = 0; i < conciergeController.GetPopup().GetEnhancedConciergeBaseOfferUI.Length; i++)
            {
                // offerUI is declared inside the loop, so each button's closure captures its own
                // card rather than the last one.
                var offerUI = conciergeController.GetPopup().GetEnhancedConciergeBaseOfferUI[i];

                offerUI.SetTicketAmount(AlgorithmHolder.GetServiceOrderTicketCost((int)offerUI.GetTierType));
                offerUI.SetLeftTime(SimpleUI.TimeHelper.GetFormattedShortTime(AlgorithmHolder.GetServiceOrderCooldown((int)offerUI.GetTierType)));

                int badgeMedicineCount = Hospital.MedicineBadgeHintsController.Get().GetMedicineWithTier((int)offerUI.GetTierType);

                offerUI.SetBadgeState(badgeMedicineCount > 0);
                offerUI.SetBadgeAmount(badgeMedicineCount);
                conciergeController.GetPopup().GetEnhancedConciergeBaseOfferUI[i].SetBaseOfferButtonAction(delegate 
                {
                    // Changes the shared data object instead of creating a new one, so callbacks
                    // set by TakePlayerOrderView, including the back button, carry over to the
                    // tier screen.
                    data.viewStrategy = new EnhancedConciergeTierViewStategy();
                    data.speechBubbleText = string.Format(ScriptLocalization.Get("CONCIERGE_SELECT_ENHANCEMENT"), GetTooltipHeaderTitle(offerUI.GetTierType));
                    conciergeController.Initialize(data);

                    conciergeController.SetTicketsAmount(GameState.Get().VoucherAmount);
                    SetTierOffers(offerUI);

                    EnhancedConciergeTierOffersViewUI tierOffersView = conciergeController.GetPopup().GetEnhancedConciergeTierOffersViewUI;
                    // Graying the ticket button also clears its click action, so the button stays
                    // inactive until SelectCurrentEnhancementResource assigns one.
                    tierOffersView.SetTicketButtonGrayScale(true);
                    // Basic shows the localized free label instead of a number; Special and Finest
                    // show that tier's voucher cost.
                    tierOffersView.SetTicketCount(offerUI.GetTierType == TierType.Basic ? ScriptLocalization.Get("FREE_1") : AlgorithmHolder.GetServiceOrderTicketCost((int)offerUI.GetTierType).ToString());
                    tierOffersView.SetTimer(SimpleUI.TimeHelper.GetFormattedShortTime(AlgorithmHolder.GetServiceOrderCooldown((int)offerUI.GetTierType)));
                });
            }
        }

        /// <summary>
        /// Resets every pooled slot to unselected, then fills slots in order with enhanced
        /// medicines whose tier equals the card's tier. With three slots and five matching
        /// medicines, only the first three appear, and slots beyond the matches are not rewritten.
        /// </summary>
        private void SetTierOffers(EnhancedConciergeBaseOfferUI offerUI)
        {
            EnhancedConciergeTierOffersViewUI tierOffersView = conciergeController.GetPopup().GetEnhancedConciergeTierOffersViewUI;
            var offersPool = tierOffersView.GetEnhancedConciergeTierOfferController();
            foreach(var offer in offersPool)
            {
                offer.GetPopup().SetOfferFrameEnable(false);
                offer.GetPopup().SetUnSelectAnimation();
            }
            int i = 0;

            foreach (var medInfo in ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced))
            {
                // i counts only matching medicines, so it indexes the pool and stops filling at
                // offersPool.Length while the loop keeps scanning.
                if ((int)offerUI.GetTierType == medInfo.tier && i < offersPool.Length)
                {
                    var conciergeTierOfferController = offersPool[i];
                    var badgeMedicineCount = Hospital.MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(medInfo.GetMedicineRef(), true);
                    EnhancedConciergeTierOfferData data = new EnhancedConciergeTierOfferData
                    {
                        viewStrategy = new EnhancedConciergeTierOfferViewStrategy(),
                        OfferIcon = ResourcesHolder.Get().GetSpriteForCure(medInfo.GetMedicineRef()),
                        OfferAmount = GameState.Get().GetCureCount(medInfo.GetMedicineRef()),
                        BgOfferSprite = tierOffersView.GetImageBg(medInfo.tier),
                        OfferActionClick = delegate { SelectCurrentEnhancementResource(medInfo, conciergeTierOfferController); },
                        IsBadgeActive = badgeMedicineCount > 0,
                        BadgeAmount = badgeMedicineCount
                    };

                    tierOffersView.SetData(conciergeTierOfferController, data);
                    i++;
                }
            }
        }

        /// <summary>
        /// Marks one tier slot as the chosen medicine. It rewrites the speech bubble with the
        /// colored medicine name and reapplies the shared data. It then moves the frame and select
        /// animation to this slot alone, plays the light sweep if one is found, and enables the
        /// ticket button to buy this medicine.
        /// </summary>
        private void SelectCurrentEnhancementResource(Hospital.MedicineDatabaseEntry medInfo, IItemViewHolder<EnhancedConciergeTierOfferData, EnhancedConciergeTierOfferUI> selectedView)
        {
            EnhancedConciergeTierOffersViewUI tierOffersView = conciergeController.GetPopup().GetEnhancedConciergeTierOffersViewUI;
            var offersPool = tierOffersView.GetEnhancedConciergeTierOfferController();

            if(_data != null)
            {
                _data.speechBubbleText = string.Format(ScriptLocalization.Get("CONCIERGE_CONFIRM_ORDER"), GetSpeechBubbleTier(medInfo.Name, (TierType)medInfo.tier));
                conciergeController.Initialize(_data);
            }

            foreach (var offer in offersPool)
            {
                offer.GetPopup().SetOfferFrameEnable(false);
                offer.GetPopup().SetUnSelectAnimation();
            }
            selectedView.GetPopup().SetOfferFrameEnable(true);
            selectedView.GetPopup().SetSelectAnimation();

            if (tierOffersView.GetLightSweep)
                tierOffersView.GetLightSweep.StartAnimation();

            // Reassigned on every selection, so the ticket button always buys the medicine picked
            // most recently.
            UnityAction ticketButtonAction = delegate { CheckIfHaveEnoughResources(medInfo); };
            tierOffersView.SetTicketButtonGrayScale(false);
            tierOffersView.SetTicketButtonAction(ticketButtonAction);
        }

        /// <summary>
        /// Pays for the order in vouchers when the balance covers it. Otherwise it opens the
        /// missing-resources popup, whose callback removes the cost and continues the same way.
        /// </summary>
        private void CheckIfHaveEnoughResources(Hospital.MedicineDatabaseEntry medInfo)
        {
            // Closes the concierge first. The order is placed, saved at once and the delivery
            // popup opened only when the delivery panel has an EnhancedDeliveryInitializer.
            UnityAction openDeliveryPopUp = delegate 
            {
                Exit();
                EnhancedDeliveryInitializer enhancedDelivery = UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponent<EnhancedDeliveryInitializer>();
                if (enhancedDelivery)
                {
                    ReferenceHolder.Get().conciergeServiceController.MakeOrder(medInfo.tier, new List<MedicineRef> { medInfo.GetMedicineRef() });
                    Hospital.SaveDynamoConnector.Instance.InstantSave(false);
                    enhancedDelivery.Open(false);
                }
            };
            var neededVouchers = AlgorithmHolder.GetServiceOrderTicketCost(medInfo.tier);
            if(GameState.Get().VoucherAmount >= neededVouchers)
            {
                GameState.Get().RemoveVoucher(neededVouchers, EconomySource.concierge_order, true);
                openDeliveryPopUp?.Invoke();
            }
            else
            {
                List<IMissingResource> missingResources = new List<IMissingResource>();
                // Only the shortfall is reported: needing 5 vouchers while holding 3 gives a
                // MissingVoucher of 2.
                missingResources.Add(new MissingVoucher((neededVouchers - GameState.Get().VoucherAmount), MissingResoucesCategory.Concierge.ToString()));
                NotEnoughResourcesInitializer notEnoughResources = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                // The callback removes neededVouchers under the MissingVoucher source, then runs
                // the same delivery step.
                notEnoughResources.Open(missingResources, false, delegate { GameState.Get().RemoveVoucher(neededVouchers, EconomySource.MissingVoucher, true); openDeliveryPopUp?.Invoke(); });
                UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            }
        }

        /// <summary>
        /// Used when an order is already in progress or ready to collect; it only opens the
        /// delivery popup and does not close this panel.
        /// </summary>
        private void OpenDeliveryPopup()
        {
            EnhancedDeliveryInitializer enhancedDelivery = UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponent<EnhancedDeliveryInitializer>();
            if (enhancedDelivery)
            {
                enhancedDelivery.Open(false);
            }
        }

        /// <summary>
        /// Wraps the localized tier name in a TextMeshPro color tag. For example, Basic gives
        /// &lt;color=#78b4f7&gt; around the CONCIERGE_BASIC text, and Finest and any unlisted value
        /// use the third color.
        /// </summary>
        private string GetTooltipHeaderTitle(TierType type)
        {
            string tierType = string.Empty;
            string tier = string.Empty;

            switch (type)
            {
                case TierType.Basic:
                    tierType = "#78b4f7";
                    tier = ScriptLocalization.Get("CONCIERGE_BASIC");
                    break;
                case TierType.Special:
                    tierType = "#ffb941";
                    tier = ScriptLocalization.Get("CONCIERGE_SPECIAL");
                    break;
                default:
                    tierType = "#be64ff";
                    tier = ScriptLocalization.Get("CONCIERGE_FINEST");
                    break;
            }

            return $"<color={tierType}>{tier}</color>";
        }

        /// <summary>
        /// Looks up the medicine name with a _COLOR suffix. If the localized text already contains
        /// the word color, it is returned unchanged; otherwise it is wrapped in the same tier color
        /// that GetTooltipHeaderTitle uses.
        /// </summary>
        private string GetSpeechBubbleTier(string name, TierType type)
        {
            string tierText = ScriptLocalization.Get(name + "_COLOR");
            if (tierText.Contains("color"))
            {
                return tierText;
            }

            string tierType = string.Empty;

            switch (type)
            {
                case TierType.Basic:
                    tierType = "#78b4f7";
                    break;
                case TierType.Special:
                    tierType = "#ffb941";
                    break;
                default:
                    tierType = "#be64ff";
                    break;
            }

            return $"<color={tierType}>{tierText}</color>";
        }

        public void OpenInfographic()
        {
            InfographicsScreenInitializer ins = UIManager.onGetPanelReference(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();
            ins.Open(InfographicType.Voucher, delegate { ins.Exit(); });
        }

        /// <summary>
        /// Closes only the concierge panel through UIManager; the shop and delivery steps call it
        /// before opening their own panels.
        /// </summary>
        public void Exit() => UIManager.onClosePanel(UiPanel.EnhancedConciergePopup);
    }
}

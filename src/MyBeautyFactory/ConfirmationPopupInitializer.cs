/*
 * Opens the enhanced-item purchase popup. Its title comes from the medicine, and its info is the
 * entry's description key when the entry is an EnhancedResourceInfo. One offer view is added per
 * enhancement pack, sorted by pack amount. Clicking an offer completes the purchase if the player
 * has enough diamonds; otherwise it routes to the diamonds section of the IAP shop or shows a
 * message. Prices come from AmountDiscountData.GetPrice applied to the medicine's diamond price.
 */
using System.Linq;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class ConfirmationPopupInitializer : UIInitializer
    {
        [SerializeField]
        private ConfirmationPopupController popupController;

        private EnhancedItemParams parameters;

        public void Initialize(EnhancedItemParams parameters)
        {
            // Kept in a field because GetPrice reads parameters.medicineInfo, including later when
            // offer callbacks run.
            this.parameters = parameters;

            var data = new ConfirmationPopupData
            {
                strategy = new EnhancedItemConfirmationPopupViewStrategy(),
                onExtiButton = () =>
                {
                    Exit();

                    if (parameters.exit != null)
                    {
                        parameters.exit();
                    }
                },
                titleKey = ResourcesHolder.Get().GetKeyNameForCure(parameters.medicine),
                infoKey = parameters.medicineInfo is Hospital.EnhancedResourceInfo ? (parameters.medicineInfo as Hospital.EnhancedResourceInfo).descriptionKey : string.Empty
            };

            popupController.Initialize(data);
            // The scroll is cleared before new views are added, so opening the popup again does
            // not stack old offers.
            popupController.GetOffersPanel().ClearScroll();

            // Packs are sorted by ascending amount, and this order also decides the analytics
            // source passed for each index.
            var offerData = AlgorithmHolder.GetEnhancementsPacks()
                .OrderBy(x => x.Amount)
                .ToList();

            for (int i = 0; i < offerData.Count(); i++)
            {
                // The index is copied per iteration because a C# for-loop variable is shared, and
                // lambdas that captured i would all see the final value.
                int index = i;
                var offer = offerData[index];

                popupController.GetOffersPanel().AddView(new EnhancedOfferData
                {
                    viewStrategy = new EnhancedOfferPanelViewStrategy(),
                    medicine = parameters.medicine,
                    offerAmount = $"x{offer.Amount}",
                    offerIcon = ResourcesHolder.Get().GetSpriteForCure(parameters.medicine),
                    offerName = $"-{Mathf.CeilToInt(offer.Discount * 100)}%",
                    showDiscount = offer.Discount != 0,
                    price = GetPrice(offer).ToString(),
                    onClick = () =>
                    {
                        // Computed at click time from the medicine's current DiamondPrice.
                        var resourcePrice = offer.GetPrice(parameters.medicineInfo.DiamondPrice);

                        // Exit runs before the action, so the popup is already closing when the
                        // purchase is handled.
                        if (GameState.Get().DiamondAmount >= resourcePrice)
                        {

                            Exit();
                            if (parameters.action != null)
                            {
                                // Receives the pack amount and its diamond price; the analytics
                                // event below is reported only when an action is present.
                                parameters.action(offerData[index].Amount, resourcePrice);

                                AnalyticsController.instance.ReportEconomyEvent(
                                    EconomyItem.enhancement,
                                    parameters.medicineInfo.name,
                                    offer.Amount,
                                    TransactionVector.IN,
                                    EconomyCurrency.Diamonds,
                                    GetProperEconomySource(index),
                                    GetPrice(offer),
                                    TransactionVector.OUT
                                    );
                            }
                        }
                        else
                        {
                            // When the player lacks diamonds, the IAP route closes this popup and
                            // the enhanced shop popup, opens the IAP shop on its diamonds section,
                            // and records the funnel step.
                            if (IAPController.instance.IsInitialized())
                            {
                                Exit();

                                // Close Enhancement Shop
                                UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>().Exit();
                                var iapUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                                iapUI.Open(IAPShopSection.sectionDiamonds, null);
                                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
                                AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString());
                            }
                            else
                            {
                                // If the IAP controller is not initialized, a message is shown
                                // instead.
                                MessageController.instance.ShowMessage(55);
                            }
                        }
                    }
                });
            }

            // The panel is shown only after every offer view has been added.
            UIManager.onShowPanel(UiPanel.ConfirmationPopup);
        }

        /// <summary>
        /// Maps index 0 to small, 1 to medium and every higher index to large; a negative index
        /// also maps to small.
        /// </summary>
        private EconomySource GetProperEconomySource(int index)
        {
            if (index < 1)
            {
                return EconomySource.buy_shop_small; 
            }           
            if (index == 1)
            {
                return EconomySource.buy_shop_medium;           
            }
            return EconomySource.buy_shop_large;           
        }

        public override void Exit()
        {
            UIManager.onClosePanel(UiPanel.ConfirmationPopup);
        }

        /// <summary>
        /// Uses the stored parameters, so Initialize must have run first.
        /// </summary>
        private int GetPrice(AmountDiscountData offerData)
        {
            return offerData.GetPrice(parameters.medicineInfo.DiamondPrice);
        }

        /// <summary>
        /// The action receives a pack amount and its diamond price; exit runs after the close
        /// button exits.
        /// </summary>
        public abstract class ItemParams
        {
            public UnityAction<int, int> action;
            public UnityAction exit;
        }
        public class EnhancedItemParams : ItemParams
        {
            public MedicineRef medicine;
            public Hospital.MedicineDatabaseEntry medicineInfo;
        }

        public class AmountDiscountData
        {
            public readonly int Amount;
            public readonly float Discount;
            public AmountDiscountData(int Amount, float Discount)
            {
                this.Amount = Amount;
                this.Discount = Discount;
            }

            /// <summary>
            /// With Amount 10, costSingle 3 and Discount 0.25, the result is ceil(30 × 0.75) =
            /// ceil(22.5) = 23; a discount of 0 gives the full Amount × costSingle.
            /// </summary>
            public int GetPrice(int costSingle)
            {
                return Mathf.CeilToInt(Amount * costSingle * (1f - Discount));
            }
        }
    }
} 

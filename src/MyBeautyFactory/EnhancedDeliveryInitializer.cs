/*
 * Builds and refreshes the delivery popup for the current concierge order. Open does nothing while
 * visiting; otherwise it subscribes once to service state changes and gathers tooltip, currency,
 * timer and cost values into an EnhancedDeliveryData. It picks the strategy, labels and actions
 * from the order state, hands the data to the controller, shows the panel unless refreshing, and
 * restarts a half-second timer. The speed-up paths and the ready-to-collect event call Open again
 * to rebuild the view, and Exit or OnDestroy drop the subscription.
 */
using System.Collections;
using System.Collections.Generic;

using I2.Loc;

using MyBeautyFactory.BoxOpening.UI;

using UnityEngine;
using UnityEngine.Events;
using MireTra;
namespace MyBeautyFactory
{
    public class EnhancedDeliveryInitializer : MonoBehaviour
    {
        [SerializeField] private EnhancedDeliveryController enhancedDeliveryController;

        /// <summary>
        /// When isRefreshView is true, the data and view are rebuilt in place without asking
        /// UIManager to show the panel again; the speed-up paths pass true.
        /// </summary>
        public void Open(bool isRefreshView = false)
        {
            if (Hospital.VisitingController.Instance.IsVisiting)
            {
                return;
            }

            // The handler is removed before it is added, which keeps exactly one handler on the
            // static event however often Open runs, because removing a handler that is not there
            // has no effect.
            ConciergeServiceController.OnServiceStateChanged -= ConciergeServiceController_OnServiceStateChanged;
            ConciergeServiceController.OnServiceStateChanged += ConciergeServiceController_OnServiceStateChanged;

            List<GiftReward> tooltipItems = ReferenceHolder.Get().conciergeServiceController.GetOrderedItems();
            EnhancedDeliveryOrderCarTooltipData enhancedDeliveryOrderCarTooltipData = null;

            // The tooltip describes only the last ordered item, cast to GiftRewardMixture; with a
            // null or empty list the tooltip data stays null.
            if (tooltipItems != null && tooltipItems.Count > 0)
            {
                GiftRewardMixture mixture = (GiftRewardMixture)tooltipItems[tooltipItems.Count - 1];

                if (mixture != null)
                {
                    enhancedDeliveryOrderCarTooltipData = new EnhancedDeliveryOrderCarTooltipData();
                    enhancedDeliveryOrderCarTooltipData.orderTierType = GetTooltipHeaderTitle((EnhancedConciergeInitializer.TierType)ConciergeServiceSynchronizer.Instance.CurrentServiceTier);
                    enhancedDeliveryOrderCarTooltipData.orderName = mixture.GetName();
                    enhancedDeliveryOrderCarTooltipData.orderImage = mixture.GetSprite();
                    // Any extra item sets the bonus line: with 3 items the last one names the
                    // tooltip and the bonus text is filled in, and with 1 item it is empty.
                    enhancedDeliveryOrderCarTooltipData.orderBonus = tooltipItems.Count > 1
                        ? I2.Loc.ScriptLocalization.Get("GIFT_SYSTEM/BONUS_1") : string.Empty;
                }
            }

            // The remaining seconds are read here for the first time text; the cost below reads
            // them again, and the timer coroutine keeps re-reading them.
            int leftSecondsToOrder = ReferenceHolder.Get().conciergeServiceController.GetTimeTillServiceOrderWillBeFinished();

            // The strategy and both button actions start out null and are filled in by the
            // order-state switch below, and every path through it sets a strategy.
            EnhancedDeliveryData enhancedDeliveryData = new EnhancedDeliveryData
            {
                viewStrategy = null,
                enhancementTier = ConciergeServiceSynchronizer.Instance.CurrentServiceTier,
                closeButtonAction = () =>
                {
                    Exit();
                },
                enhancedDeliveryOrderCarTooltipData = enhancedDeliveryOrderCarTooltipData,
                carToolTipTouchHandlerDownAction = () =>
                {
                    // The car tooltip is visible only while the touch is held: pressing enables it
                    // and releasing disables it.
                    enhancedDeliveryController.GetPopup().SetCarToolTipEnable(true);
                },
                carToolTipTouchHandlerUpAction = () =>
                {
                    enhancedDeliveryController.GetPopup().SetCarToolTipEnable(false);
                },
                infoButtonAction = () =>
                {
                    Exit();
                    UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>().Open();
                },
                diamontsAmount = GameState.Get().DiamondAmount.ToString(),
                ticketsAmount = GameState.Get().VoucherAmount.ToString(),
                timeLeft = SimpleUI.TimeHelper.GetFormattedShortTime(leftSecondsToOrder),
                speedUpDiamontsCost = DiamondCostCalculator.GetCostForAction(ReferenceHolder.Get().conciergeServiceController.GetTimeTillServiceOrderWillBeFinished(), AlgorithmHolder.GetServiceOrderCooldown(ConciergeServiceSynchronizer.Instance.CurrentServiceTier)),
                speedUpDiamontsButtonAction = null,
                collectOrderButtonAction = null,

                touchVouchersToolTipHandlerDownAction = () =>
                {
                    // Pressing the voucher counter opens the voucher infographic, and that
                    // screen's close callback exits it; no release action is set.
                    InfographicsScreenInitializer infographicsScreen = UIManager.onGetPanelReference(UiPanel.InfoGraphics)
                                                               .GetComponent<InfographicsScreenInitializer>();
                    infographicsScreen.Open(InfographicType.Voucher, () => { infographicsScreen.Exit();});
                },
                touchVouchersToolTipHandlerUpAction = null
            };

            int currentTier = ConciergeServiceSynchronizer.Instance.CurrentServiceTier;
            // The tier 1 box is the fallback: tiers 1 to 3 map to their own boxes, and any other
            // tier number keeps the tier 1 box.
            var boxAssetType = BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier1;

            switch (currentTier)
            {
                case 1: boxAssetType = BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier1; break;
                case 2: boxAssetType = BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier2; break;
                case 3: boxAssetType = BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier3; break;
                default: break;
            }

            // Only ReadyToCollect gets the take-order view; waiting, in-progress and any other
            // state share the waiting branch.
            switch (ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState())
            {
                case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:
                    {
                        enhancedDeliveryData.viewStrategy = new EnhancedDeliveryTakeOrderViewStrategy();
                        enhancedDeliveryData.collectButtonText = I2.Loc.ScriptLocalization.Get("CONCIERGE_TAP_TO_OPEN");
                        enhancedDeliveryData.parallexSpeed = new float[3] { 0.0f, 0.0f, 0.0f };
                        enhancedDeliveryData.titleText = I2.Loc.ScriptLocalization.Get("CONCIERGE_OPEN");
                        // The popup exits first. GetReward then runs with the tier's box type and
                        // a callback that reports the claim, and the box screen's close callback
                        // starts the tutorial's delayed open. Only after that are the ordered
                        // items reset and the box panel shown.
                        enhancedDeliveryData.collectOrderButtonAction = () =>
                        {
                            Exit();
                            BoxOpeningScreenInitializer boxOpeningScreen = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew)
                                                                                                    .GetComponent<BoxOpeningScreenInitializer>();
                            boxOpeningScreen.Open(ReferenceHolder.Get().conciergeServiceController.GetReward(boxAssetType,
                                () =>
                                {
                                    AnalyticsController.instance.ReportConciergeOrder(DeltaDNAEvent.concierge_order_claimed);
                                }), () =>
                                {
                                    TutorialController_MBF.Instance.StartDelayedOpenCoroutine();
                                });
                            ReferenceHolder.Get().conciergeServiceController.ResetOrderedItems();
                            UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
                        };
                    }
                    break;

                case ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder:
                case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
                default:
                    {
                        // IsFirstOrder selects the free speed-up strategy variant; otherwise the
                        // regular waiting strategy is used.
                        if (ConciergeServiceSynchronizer.Instance.IsFirstOrder)
                        {
                            enhancedDeliveryData.viewStrategy = new EnhancedDeliveryWaitOrderSpeedUpForFreeViewStrategy();
                        }
                        else
                        {
                            enhancedDeliveryData.viewStrategy = new EnhancedDeliveryWaitOrderViewStrategy();
                        }

                        // EnhancedDeliveryUI.Update moves a layer by 0.0001 times its speed each
                        // frame, so a speed of 25 would shift it 0.0025 per frame.
                        enhancedDeliveryData.parallexSpeed = new float[3] { 4f, 15f, 25f };

                        enhancedDeliveryData.titleText = I2.Loc.ScriptLocalization.Get("CONCIERGE_WAITING");
                        enhancedDeliveryData.collectButtonText = I2.Loc.ScriptLocalization.Get("FREE");

                        // In the waiting view the collect button, labelled FREE, runs the
                        // uncharged speed-up, and the diamond button runs the paid check.
                        enhancedDeliveryData.collectOrderButtonAction = () =>
                        {
                            SpeedupForFree();
                        };
                        enhancedDeliveryData.speedUpDiamontsButtonAction = () =>
                        {
                            CheckIfHaveEnoughResources();
                        };
                    }
                    break;
            }
            enhancedDeliveryController.Initialize(enhancedDeliveryData);

            if (!isRefreshView)
            {
                UIManager.onShowPanel(UiPanel.EnhancedDeliveryPopup);
            }

            // Coroutines are stopped first so a refresh does not stack a second timer loop.
            StopAllCoroutines();
            StartCoroutine(UpdateOrderTimer());
        }


        /// <summary>
        /// Speeds up the order without any cost check, then rebuilds the view in place with
        /// Open(true).
        /// </summary>
        private void SpeedupForFree()
        {
            ReferenceHolder.Get().conciergeServiceController.SpeedUpOrder();
            Open(true);
        }


        /// <summary>
        /// With enough diamonds it pays, speeds up the order and refreshes the view. Otherwise it
        /// marks the missing-diamonds funnel and opens the diamond section of the shop, while this
        /// popup stays open.
        /// </summary>
        private void CheckIfHaveEnoughResources()
        {
            int cost = DiamondCostCalculator.GetCostForAction(ReferenceHolder.Get().conciergeServiceController.GetTimeTillServiceOrderWillBeFinished(), AlgorithmHolder.GetServiceOrderCooldown(ConciergeServiceSynchronizer.Instance.CurrentServiceTier));
            if (GameState.Get().DiamondAmount >= cost)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.concierge_order);
                ReferenceHolder.Get().conciergeServiceController.SpeedUpOrder();
                Open(true);
                return;
            }
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            IAPShopUI iapShopUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            iapShopUI.Open(IAPShopSection.sectionDiamonds);
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
        }

        /// <summary>
        /// This handler is subscribed only between Open and Exit or destruction. Reaching
        /// ReadyToCollect reopens the popup with the panel shown, which switches it to the collect
        /// view; other states only leave the timer to update the text.
        /// </summary>
        private void ConciergeServiceController_OnServiceStateChanged(ConciergeServiceController.ConciergeServiceOrderState state)
        {
            if (state == ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect)
            {
                Open(false);
            }
        }

        /// <summary>
        /// Wraps the localized tier name in a rich-text colour tag. Basic and Special each have
        /// their own colour, and Finest and any unlisted value share the last one.
        /// </summary>
        private string GetTooltipHeaderTitle(EnhancedConciergeInitializer.TierType type)
        {
            string colortTag = string.Empty;
            string tierName = string.Empty;

            switch (type)
            {
                case EnhancedConciergeInitializer.TierType.Basic:
                    colortTag = "#78b4f7";
                    tierName = ScriptLocalization.Get("CONCIERGE_BASIC");
                    break;
                case EnhancedConciergeInitializer.TierType.Special:
                    colortTag = "#ffb941";
                    tierName = ScriptLocalization.Get("CONCIERGE_SPECIAL");
                    break;
                case EnhancedConciergeInitializer.TierType.Finest:
                default:
                    colortTag = "#be64ff";
                    tierName = ScriptLocalization.Get("CONCIERGE_FINEST");
                    break;
            }
            return string.Format("<color={0}>{1}</color>", colortTag, tierName);
        }

        /// <summary>
        /// Every half second it rewrites the time text from the service controller until the
        /// GameObject is no longer active in the hierarchy, and the wait object is reused on each
        /// loop.
        /// </summary>
        private IEnumerator UpdateOrderTimer()
        {
            WaitForSeconds wait = new WaitForSeconds(0.5f);
            while (gameObject.activeInHierarchy)
            {
                enhancedDeliveryController.GetPopup().SetTimeToOrderText(SimpleUI. TimeHelper.GetFormattedShortTime(ReferenceHolder.Get().conciergeServiceController.GetTimeTillServiceOrderWillBeFinished()));
                yield return wait;
            }
        }

        /// <summary>
        /// Removing the handler undoes the add in Open, so a later ReadyToCollect event cannot
        /// reopen the popup after it has closed.
        /// </summary>
        public void Exit()
        {
            ConciergeServiceController.OnServiceStateChanged -= ConciergeServiceController_OnServiceStateChanged;
            StopAllCoroutines();
            ToolTipController.Instance.HideToolTip();
            enhancedDeliveryController.GetPopup().SetCarToolTipEnable(false);
            UIManager.onClosePanel(UiPanel.EnhancedDeliveryPopup);
        }

        /// <summary>
        /// This covers destruction without a call to Exit, so the static event keeps no handler for
        /// a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            ConciergeServiceController.OnServiceStateChanged -= ConciergeServiceController_OnServiceStateChanged;
        }
    }
}

/*
 * Opens the land expansion popup for a list of missing resources. Open stores the callbacks and
 * list, sums each resource's cost into the price, then builds the popup data with the buy and
 * close handlers. It then fills the popup's scroll panel with one entry per resource. Closing by
 * the close button reports the resources to analytics, closes the panel and calls the resign
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory {
    public class LandExpansionInitializer : MonoBehaviour {
        private int diamondCost;

        private List<IMissingResource> missingResources;

        [SerializeField]
        private LandExpansionPopupController landExpansionUI;

        private SimpleUI.OnEvent onBought;

        private SimpleUI.OnEvent onResigned;

        public void Open(List<IMissingResource> missingResources, bool canRequestHelp, SimpleUI.OnEvent onBought,
            SimpleUI.OnEvent onResigned, UnityAction onHelpRequested, float modifier = 1,
            bool showAskFriendsButton = false) {
            this.onBought = onBought;
            this.onResigned = onResigned;
            this.missingResources = missingResources;
            // Reset on every Open so the sum covers only the current list; resources costing 5 and
            // 12 give 17.
            diamondCost = 0;

            foreach (var resource in missingResources) {
                diamondCost += resource.GetCost();
            }

            InitializeScreen();
        }

        private void InitializeScreen() {
            var data = new LandExpansionPopupData {
                onButtonExpand = BuyResources,
                onButtonClose = ResignBuying,
                price = diamondCost
            };

            // The popup is initialized before its scroll panel is fetched and filled.
            landExpansionUI.Initialize(data);

            InitializeScrollPanel();
        }

        private void InitializeScrollPanel() {
            var storageItemsScrollPanelManager = landExpansionUI.GetStorageItemsScrollPanelManager();
            // The scroll is cleared and then gets one entry per resource, in list order.
            storageItemsScrollPanelManager.ClearScroll();

            foreach (var resource in missingResources) {
                var data = new StorageItemData {
                    viewStrategy = new StorageItemViewStrategy(),
                    IsCommon = false,
                    ItemsRequired = resource.GetAmount(),
                    ItemImage = resource.GetSprite(),
                    OnClick = null
                };

                // Coins show the player's current coin amount and a coin pile picture in place of
                // the resource sprite, with their own view strategy.
                if (resource is MissingCoin) {
                    data.viewStrategy = new MissingCoinsViewStrategy();
                    data.ItemAmount = GameState.Get().CoinAmount;
                    data.ItemImage = ResourcesHolder.Get().coinsPileSprite;
                } else {
                    // Every other resource uses the check mark view; either branch replaces the
                    // strategy set above.
                    data.viewStrategy = new MissingItemWithCheckMarkViewStrategy();
                }

                storageItemsScrollPanelManager.AddView(data);
            }
        }

        private void BuyResources() {
            // Buying does not close the panel here; what happens next is left to the onBought
            // callback.
            onBought();
        }

        private void ResignBuying() {
            // The analytics report runs before the panel closes, and the resign callback runs last
            // and only when set.
            AnalyticsController.instance.ReportMissingResouces(missingResources, "close");
            Close();
            onResigned?.Invoke();
        }

        public void Close() {
            UIManager.onClosePanel(UiPanel.LandExpansion);
        }
    }
}

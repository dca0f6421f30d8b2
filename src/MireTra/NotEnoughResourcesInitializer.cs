/*
 * Runs the popup shown when the player lacks resources. Open stores the callbacks and the missing
 * list, and sums each resource's cost into a diamond price. It then sets up the popup with buy and
 * close actions and fills its scroll panel with one item per resource. Buying goes through only if
 * the diamond balance covers the price: each resource is bought, diamonds are removed, analytics
 * are reported, the popup closes and onBought runs. Otherwise the diamond shop opens. The overload
 * that takes a character info also resigns the popup when that character refreshes.
 */
using Hospital;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class NotEnoughResourcesInitializer : MonoBehaviour
    {
        [SerializeField] NotEnoughResourcesPopupController NotEnoughtResourcesUI;

        SimpleUI.OnEvent onBought;
        SimpleUI.OnEvent onResigned;
        int diamondCost;
        List<IMissingResource> missingResources;
        HospitalCharacterInfo info;

        public void Open(List<IMissingResource> missingResources, bool canRequestHelp = false, SimpleUI.OnEvent onBought = null, SimpleUI.OnEvent onResigned = null, UnityAction onHelpRequested = null, float modifier = 1f, bool showAskFriendsButton = false)
        {
            this.onBought = onBought;
            this.onResigned = onResigned;

            this.missingResources = missingResources;

            // Resetting the price keeps a reopened popup from adding onto the previous total.
            // Example: costs 3 and 5 give a price of 8.
            diamondCost = 0;
            foreach (var item in missingResources)
            {
                diamondCost += item.GetCost();
            }

            InitializeScreen();
        }

        public void Open(HospitalCharacterInfo info, List<IMissingResource> missingResources, bool canRequestHelp, SimpleUI.OnEvent onBought, SimpleUI.OnEvent onResigned, UnityAction onHelpRequested, float modifier = 1f, bool showAskFriendsButton = false)
        {
            if (info != null)
            {
                this.info = info;
                // This subscription is removed again in Close and in OnDisable.
                ReferenceHolder.Get().clientController.OnClientRefresh += ClientController_OnClientRefresh;
            }

            Open(missingResources, canRequestHelp, onBought, onResigned, onHelpRequested, modifier, showAskFriendsButton);
        }

        void InitializeScreen()
        {
            NotEnoughResourcesPopupData notEnoughResourcesPopupData = new NotEnoughResourcesPopupData()
            {
                onButtonBuy = new UnityAction(BuyResources),
                onButtonClose = new UnityAction(ResignBuying),

                price = diamondCost,
            };
            NotEnoughtResourcesUI.Initialize(notEnoughResourcesPopupData);

            InitializeScrollPanel();
        }

        void InitializeScrollPanel()
        {
            StorageItemsScrollPanelManager scrollManager = NotEnoughtResourcesUI.GetStorageItemsScrollPanelManager();
            scrollManager.ClearScroll();

            foreach (IMissingResource resource in missingResources)
            {
                // Items get no click action, so each entry only shows the resource's sprite and
                // amount.
                StorageItemData data = new StorageItemData()
                {
                    viewStrategy = new StorageItemViewStrategy(),
                    IsCommon = false,
                    ItemAmount = resource.GetAmount(),
                    ItemImage = resource.GetSprite(),

                    OnClick = null
                };

                scrollManager.AddView(data);
            }
        }

        void BuyResources()
        {

            // Example: with a price of 8, a balance of 10 buys the resources, while a balance of 7
            // opens the shop.
            if (GameState.Get().DiamondAmount >= diamondCost)
            {
                foreach (var resource in missingResources)
                {
                    resource.BuyResource();
                }
                GameState.Get().RemoveDiamonds(diamondCost, EconomySource.MissingCoins);

                AnalyticsController.instance.ReportMissingResouces(missingResources, "diamondsUsed");

                // Close runs before onBought, so the panel is already closing when the callback
                // runs.
                Close();

                onBought();
            }
            else
            {
                // On this path no resources are bought and no diamonds are spent, and the popup is
                // not closed.
                IAPShopUI iapUi = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();

                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iapUi.Open(IAPShopSection.sectionDiamonds);

                AnalyticsController.instance.ReportMissingResouces(missingResources, "diamondsAttempt");
            }

        }

        void ClientController_OnClientRefresh(HospitalCharacterInfo client = null)
        {
            // The match is by reference, so only the exact character object passed to Open
            // triggers a resign. With no info stored, refreshes are ignored.
            if (info != null && client == info)
            {
                ResignBuying();
            }
        }

        void ResignBuying()
        {
            AnalyticsController.instance.ReportMissingResouces(missingResources, "close");
            Close();
            if (onResigned != null)
            {
                onResigned?.Invoke();
            }
            
        }

        void Close()
        {
            // Unsubscribing here means a later client refresh cannot resign a popup that is
            // already closed.
            ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
            UIManager.onClosePanel(UiPanel.NotEnoughResourcesPopup);
        }

        void OnDisable()
        {
            // Also drops the subscription when the object is disabled without going through Close.
            ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
        }
    }
}

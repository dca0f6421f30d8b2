/*
 * Opens the storage-full popup for either the product storage or the tank and routes its three
 * buttons. Close reports the dismissal to analytics, upgrade closes the popup and opens the
 * upgrade panel, and sell, when offered, opens the market screen. Initialize builds a
 * StorageFullPopupData with these callbacks and a view strategy and hands it to the popup
 * controller. The storage kind is kept in a field because UpgradeStorage runs later from a button
 * callback and needs it to pick the upgrade target and the particle position.
 */
using System;
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class StorageFullInitializer : UIInitializer
    {
        [SerializeField] private StorageFullPopupController StorageFull;
        
        private Hospital.ElixirStorage elixirStorage;
        private Hospital.ElixirTank elixirTank;

        /// <summary>
        /// Label set by the caller and sent with every analytics report. The callbacks read it when
        /// they run, not when the popup opens.
        /// </summary>
        public string originCategory = String.Empty;
        
        private bool isTankStorage;

        public void OnEnable()
        {

        }

        public void Open(bool isTankStorage)
        {
            Initialize(isTankStorage);
        }

        public void Initialize(bool isTankStorage)
        {
            // The base Open runs before any popup data is built.
            base.Open();

            // The storage and the tank are fetched from GameState once and reused on later opens.
            if (elixirStorage == null)
            {
                elixirStorage = GameState.Get().ElixirStore;
            }

            if (elixirTank == null)
            {
                elixirTank = GameState.Get().ElixirTank;
            }

            // Stored for UpgradeStorage; the lambdas below capture the parameter instead, which
            // holds the same value.
            this.isTankStorage = isTankStorage;
            
            // Sell gets no callback below level 7 or while visiting, and a null sell callback
            // makes the popup hide its sell button. The cast gives the conditional a delegate
            // type, since null and a lambda alone have none. Tank storage maps to isProductStorage
            // false.
            var data = new StorageFullPopupData()
            {
                isProductStorage = !isTankStorage,
                onCloseButtonClick = () =>
                {
                    Exit();
                    AnalyticsController.instance.ReportStorageFull(isTankStorage, originCategory, "close");
                },
                onUpgradeButtonClick = () =>
                {
                    Exit();
                    UpgradeStorage();
                },
                
                onSellButtonClick = GameState.Get().actualLevel < 7 || Hospital.VisitingController.Instance.IsVisiting ? null : (UnityEngine.Events.UnityAction)(() =>
                {
                    Exit();

                    // The market opens only if its panel carries a MarketInitializer.
                    var marketUI = UIManager.onGetPanelReference(UiPanel.MarketScreen);
                    var marketInitializer = marketUI.GetComponent<MarketInitializer>();
                    if (marketInitializer)
                    {
                        marketInitializer.Open(false, null, null);   
                    }
                }),
                
                viewStrategy = new StorageFullPopupViewStrategy()
            };
            
            StorageFull.Initialize(data);
        }

        void UpgradeStorage()
        {
            var upgradeUI = UIManager.onGetPanelReference(UiPanel.UpgradePopup);
            var upgradeInitializer = upgradeUI.GetComponent<UpgradeInitializer>();
            UIManager.onShowPanel(UiPanel.UpgradePopup);

            // In visiting mode only the storage kind is passed, with no particle or analytics
            // callback.
            if (Hospital.HospitalAreasMapController.Map.VisitingMode)
            {
                UIManager.onShowPanel.Invoke(UiPanel.UpgradePopup);
                upgradeInitializer.Open(isTankStorage);
            }
            else if(!isTankStorage)
            {
                // The callback spawns the unpack particle over the building, reports the upgrade
                // and closes this popup. The trailing flag is false here and true in the tank
                // branch.
                upgradeInitializer.Open(()=>
                {
                    Vector3 storagePos = GameState.Get().ElixirStore.transform.position;
                    GameObject particle;
                    // Map x/y become world x/z. With position (10, 20) and rotation point (1, 1),
                    // the spawn point is (11, 0, 21) + (-5, 7.07, -5) = (6, 7.07, 16).
                    particle = Instantiate(ResourcesHolder.Get().ParticleUnpack,
                        new Vector3((elixirStorage.position.x + elixirStorage.actualData.rotationPoint.x), 0f,
                            (elixirStorage.position.y + elixirStorage.actualData.rotationPoint.y)) +
                        new Vector3(-5f, 5f * Mathf.Sqrt(2), -5f), Quaternion.Euler(0, 0, 0));

                    particle.transform.localScale = Vector3.one * 1.4f;
                    particle.SetActive(true);
                    
                    AnalyticsController.instance.ReportStorageFull(isTankStorage, originCategory, "upgrade");
                    UIManager.onClosePanel.Invoke(UiPanel.StorageFullPopup);
                }, false);
            }
            else//if isTankStorage
            {
                upgradeInitializer.Open(()=>
                {
                    GameObject particle;
                    particle = Instantiate(ResourcesHolder.Get().ParticleUnpack,
                        new Vector3((elixirTank.position.x + elixirTank.actualData.rotationPoint.x), 0f,
                            (elixirTank.position.y + elixirTank.actualData.rotationPoint.y)) +
                        new Vector3(-5f, 5f * Mathf.Sqrt(2), -5f), Quaternion.Euler(0, 0, 0));

                    particle.transform.localScale = Vector3.one * 1.4f;
                    particle.SetActive(true);
                    
                    AnalyticsController.instance.ReportStorageFull(isTankStorage, originCategory, "upgrade");
                    UIManager.onClosePanel.Invoke(UiPanel.StorageFullPopup);

                }, true);
            }
        }

        public override void Exit()
        {
            // Closes the popup panel only; the individual button callbacks report to analytics.
            UIManager.onClosePanel.Invoke(UiPanel.StorageFullPopup);
        }
    }
}

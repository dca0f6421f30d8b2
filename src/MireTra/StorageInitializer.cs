/*
 * Builds the storage screen for one of two tabs, the product storage or the tank, and keeps the
 * last tab so a later open without a type returns to it. Each tab fills a StorageScreenData with
 * capacity, current amount, icon, upgrade availability and toggle callbacks. It also refills the
 * shared item scroll with that tab's medicines, each with tooltip data shown while pressed.
 * Switching tabs calls Initialize again through the other tab's toggle, which rebuilds everything.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class StorageInitializer : MonoBehaviour
    {
        private string plantStorageNameKey = "INGREDIENT_STORAGE_U";
        
        private string productStorageNameKey = "ITEM_STORAGE_U";
        
        public StorageScreenController StorageScreenUI;
        /// <summary>
        /// Duration passed to the camera move in Initialize.
        /// </summary>
        [SerializeField] 
        private float camMoveTime = 0.5f;
        /// <summary>
        /// Remembered tab. It starts on the product storage and is what StorageType.none resolves
        /// to.
        /// </summary>
        private StorageType currentTab = StorageType.storage;

        private Hospital.ElixirStorage elixirStorage;
        private Hospital.ElixirTank elixirTank;

        public void Initialize(StorageType currentType, ProductionRotatable storage = null)
        {
            // Both buildings are re-read on every open, so the upgrade particle callbacks use the
            // current instances.
            elixirStorage = GameState.Get().ElixirStore;
            elixirTank = GameState.Get().ElixirTank;
            // none means reopen the last tab: after viewing the tank, Initialize(none) shows the
            // tank again.
            if (currentType == StorageType.none)
            {
                currentType = currentTab;
            }
            currentTab = currentType;
            var storageScreeData = new StorageScreenData()
            {
                oncloseButtonClick = CloseStorage
            };
            
            // Any other type leaves the data with only the close callback and leaves the item
            // scroll untouched.
            switch (currentType)
            {
                case StorageType.storage:
                    InitializeStorage(storageScreeData);
                    break;
                case StorageType.tank:
                    InitializeTank(storageScreeData);
                    break;
            }

            // The camera glides only when a building is given and the level is above 0; the
            // building's map x/y become world x/z.
            if(storage != null && GameState.Get().actualLevel > 0)ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(new Vector3(storage.position.x, 0, storage.position.y), camMoveTime, true, false, 7f);
            
            // The screen data is applied after the tab setup has already refilled the item scroll.
            StorageScreenUI.Initialize(storageScreeData);
        }

        void InitializeStorage(StorageScreenData data)
        {
            data.isStorage0On = true;
            data.isStorage1On = false;
            data.onUpgradeButtonClick = () => { Upgrade(StorageType.storage); };
            data.maxItemAmount = GameState.Get().maximimElixirStorageAmount;
            data.currentItemAmount = GameState.Get().elixirStorageAmount;
            // Only switching to the tank reacts here, while this tab's own toggle gets no callback
            // because it is already active.
            data.storage1ToggleAction = (value) =>
            {
                if (value)
                {
                    Initialize(StorageType.tank);
                }
            };

            data.storage0ToggleAction = null;
            data.storageIconSprite = ResourcesHolder.Get().warehauseIcon;
            // false asks the upgrade check about the storage and true about the tank, matching the
            // isPlantStorage flag set with it.
            data.isUpgradeAvailable = StorageUpgradePossibleChecker.IsUpgradePossible(false);
            data.isPlantStorage = false;
            
            InitializeItemsPanel(false);
        }
        
        void InitializeTank(StorageScreenData data)
        {
            data.isStorage0On = false;
            data.isStorage1On = true;
            data.onUpgradeButtonClick = () => { Upgrade(StorageType.tank); };
            data.maxItemAmount = GameState.Get().maximimElixirTankAmount;
            data.currentItemAmount = GameState.Get().elixirTankAmount;
            data.storage1ToggleAction = null;
            data.storageIconSprite = ResourcesHolder.Get().plantStorageIcon;
            data.storage0ToggleAction = (value) =>
            {
                if (value)
                {
                    Initialize(StorageType.storage);
                }
            };
            data.isUpgradeAvailable = StorageUpgradePossibleChecker.IsUpgradePossible(true);
            data.isPlantStorage = true;
            
            InitializeItemsPanel(true);
        }
        
        void InitializeItemsPanel(bool isElixirTank)
        {
            // The scroll is emptied first so that a tab switch does not keep the other tab's
            // items.
            var scroll = StorageScreenUI.GetItemsScroll();
            var slotSpawner = StorageScreenUI.GetSlotsSpawner();

            scroll.ClearScroll();
            
            int itemsCount = 0;
            foreach (var item in GameState.Get().EnumerateResourcesMedRef())
            {
                // Enhanced medicines never appear in either tab.
                if(item.Key.type == MedicineType.Enhanced)
                continue;
                
                // Tank medicines go to the tank tab and everything else to the storage tab.
                if (item.Key.IsMedicineForTankElixir() == isElixirTank)
                {
                    // IsCommon keeps its default true, so the amount is drawn in the default
                    // colour. OnClick is null, so pressing a cell only shows its tooltip.
                    var item1 = new StorageItemData()
                    {
                        viewStrategy = new StorageItemViewStrategy(),
                        ItemImage = ResourcesHolder.Get().GetSpriteForCure(item.Key),
                        ItemAmount = item.Value,
                        OnClick = null
                    };

                    // The tooltip is scaled from the main canvas scale read at this moment.
                    item1.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
                    // Special items show their source key, plants and other medicines show their
                    // producer's shop title, and base elixirs show no source.
                    if(item.Key.type == MedicineType.Special)
                    {
                        item1.toolTipData.toolTipType = ToolTipType.SpecialItemDescription;
                        item1.toolTipData.SpecialItemSourceKey = ResourcesHolder.Get().GetMedicineInfos(item.Key).SpecialItemSourceKey;
                    }
                    else if(item.Key.type == MedicineType.BasePlant)
                    {
                        item1.toolTipData.toolTipType = ToolTipType.PlantItemDescription;
                        item1.toolTipData.PlantSourceKey = ResourcesHolder.Get().GetMedicineInfos(item.Key).producedIn.ShopTitle;
                    }
                    else if (item.Key.type == MedicineType.BaseElixir)
                    {
                        item1.toolTipData.toolTipType = ToolTipType.BaseElixirDescription;
                    }
                    else if(item.Key.type == MedicineType.Enhanced)
                    {
                        item1.toolTipData.toolTipType = ToolTipType.BaseElixirDescription;
                    }
                    else
                    {
                        item1.toolTipData.toolTipType = ToolTipType.MedicineDescription;
                        item1.toolTipData.MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(item.Key).producedIn.ShopTitle;
                    }

                    item1.toolTipData.ToolTipTitleKey =  ResourcesHolder.Get().GetMedicineInfos(item.Key).Name;

                    // Special items get no production time line.
                    if (item.Key.type != MedicineType.Special)
                    {
                        item1.toolTipData.ItemProductionTimeText = UIController.GetFormattedShortTime((int)ResourcesHolder.Get().GetMedicineInfos(item.Key).ProductionTime);
                    }

                    item1.toolTipData.ItemAmountInStorage = GameState.Get().GetCureCount(item.Key);
                    
                    // item1 is a fresh local on each loop pass, so each handler shows its own
                    // item's tooltip.
                    item1.OnPointerDown = () =>
                    {
                        ToolTipController.Instance.ShowToolTip(item1.toolTipData);
                    };
                    item1.OnPointerUp = () =>
                    {
                        ToolTipController.Instance.HideToolTip();
                    };
                    
                    itemsCount++;
                    scroll.AddView(item1);
                    
                }
            }
            // Only the number of items actually added is passed to the slot spawner.
            slotSpawner.AddEmptySlots(itemsCount);
            StorageScreenUI.RefreshScrollPosition();
        }

        void Upgrade(StorageType type)
        {
            UnityAction exitFunc;
            // The two branches differ only in which building the particle spawns over. The
            // particle sits at map position plus rotation point, offset by (-5, 5√2, -5) and
            // scaled 1.4.
            if (type == StorageType.storage)
            {
                exitFunc = () =>
                {
                    CloseStorage();
                    GameObject particle;
                    particle = Instantiate(ResourcesHolder.Get().ParticleUnpack,
                        new Vector3((elixirStorage.position.x + elixirStorage.actualData.rotationPoint.x), 0f,
                            (elixirStorage.position.y + elixirStorage.actualData.rotationPoint.y)) +
                        new Vector3(-5f, 5f * Mathf.Sqrt(2), -5f), Quaternion.Euler(0, 0, 0));

                    particle.transform.localScale = Vector3.one * 1.4f;
                    particle.SetActive(true);
                };
            }
            else
            {
                exitFunc = () =>
                {
                    CloseStorage();
                    GameObject particle;
                    particle = Instantiate(ResourcesHolder.Get().ParticleUnpack,
                        new Vector3((elixirTank.position.x + elixirTank.actualData.rotationPoint.x), 0f,
                            (elixirTank.position.y + elixirTank.actualData.rotationPoint.y)) +
                        new Vector3(-5f, 5f * Mathf.Sqrt(2), -5f), Quaternion.Euler(0, 0, 0));

                    particle.transform.localScale = Vector3.one * 1.4f;
                    particle.SetActive(true);
                };
            }
            
            // The upgrade popup is set up with the type and exit callback before it is shown.
            var upgradeUI = UIManager.onGetPanelReference(UiPanel.UpgradePopup);
            var upgradeInitializer = upgradeUI.GetComponent<UpgradeInitializer>();
            upgradeInitializer.Initialize(type,exitFunc);
            UIManager.onShowPanel(UiPanel.UpgradePopup);
        }

        /// <summary>
        /// Also used as the close button callback and at the start of each upgrade exit callback.
        /// </summary>
        public void CloseStorage()
        {
            UIManager.onClosePanel(UiPanel.StorageScreen);
        }
    }
}

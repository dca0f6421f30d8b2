/*
 * Drives the storage and tank upgrade popup. It reads the chosen store's amounts and level from
 * GameState, fills the popup and its three tool slots, and handles both buying missing items with
 * diamonds and the final upgrade. Open or Initialize must run first, because they set the
 * remembered type and the isElixirTank flag that Upgrade and BuyMissing read. Each tool slot needs
 * as many units of its item as the store's current level. Buying, and both callbacks of the
 * not-enough-resources popup, call Initialize with StorageType.none, which rebuilds the popup for
 * the last type shown.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
    public class UpgradeInitializer : MonoBehaviour
    {
        /// <summary>
        /// Counts of the three items last read by InitializeRequiredItems, indexed like the tool
        /// slots.
        /// </summary>
        private int[] actualAmounts = new int[3];
        public UpgradePopupController UpgradePopUpUI;

        /// <summary>
        /// Storage upgrades use entries 0 to 2 (Special ids 0, 1, 2), and tank upgrades use entries
        /// 3 to 5 (ids 4, 5, 6). BuyMissing relies on this layout by adding 3 to the slot index for
        /// a tank.
        /// </summary>
        MedicineRef[] itemRefs = new MedicineRef[]
        {
            new MedicineRef(MedicineType.Special, 0),
            new MedicineRef(MedicineType.Special, 1),
            new MedicineRef(MedicineType.Special, 2),
            new MedicineRef(MedicineType.Special, 4),
            new MedicineRef(MedicineType.Special, 5),
            new MedicineRef(MedicineType.Special, 6)
        };
        /// <summary>
        /// StorageUpgrade and TankUpgrade set this again each time. Upgrade and BuyMissing use it
        /// to choose the items and the store.
        /// </summary>
        bool isElixirTank = true;
        UnityEngine.Events.UnityAction onUpgrade;
        /// <summary>
        /// The last non-none type passed to Initialize, reused when Initialize is called with
        /// StorageType.none.
        /// </summary>
        private StorageType type;

        /// <summary>
        /// Maps the flag to tank or storage. onUpgrade is kept and invoked only after a successful
        /// upgrade.
        /// </summary>
        public void Open(UnityEngine.Events.UnityAction onUpgrade, bool isElixirTank)
        {
            this.isElixirTank = isElixirTank;
            if (isElixirTank)
                Initialize(StorageType.tank, onUpgrade);
            else
                Initialize(StorageType.storage, onUpgrade);
        }

        /// <summary>
        /// Same as the other overload but with no upgrade callback, so the null-conditional invoke
        /// in Upgrade does nothing.
        /// </summary>
        public void Open(bool isElixirTank) 
        {
            this.isElixirTank = isElixirTank;
            if (isElixirTank)
                Initialize(StorageType.tank, null);
            else
                Initialize(StorageType.storage, null);
        }

        public void Initialize(StorageType storageType, UnityEngine.Events.UnityAction onUpgrade)
        {
            // StorageType.none means refresh and reuses the remembered type. Any other value
            // replaces the remembered type.
            if (storageType == StorageType.none)
                storageType = type;
            else
                type = storageType;

            this.onUpgrade = onUpgrade;

            gameObject.SetActive(true);

            // Types other than storage and tank fill nothing beyond activating the object.
            switch (storageType)
            {
                case StorageType.storage:
                    StorageUpgrade();
                    break;

                case StorageType.tank:
                    TankUpgrade();
                    break;
            }
        }

        void StorageUpgrade()
        {
            // Keeps the flag in step with the shown store even when this is reached through
            // Initialize directly.
            isElixirTank = false;

            // isItemStorage set to true picks the item-storage terms in UpgradePopupUI. The
            // current capacity comes from GetAmountOnLevel(false) and the upgraded capacity from
            // GetAmountOnLevel(true).
            UpgradePopupData upgradeData = new UpgradePopupData
            {
                isItemStorage = true,
                onButtonClose = () => { Exit(); },
                onButtonUpgrade = Upgrade,
                currentAmount = GameState.Get().ElixirStore.actualAmount,
                currentCapacity = GameState.Get().ElixirStore.GetAmountOnLevel(false), 
                upgradedCapacity = GameState.Get().ElixirStore.GetAmountOnLevel(true)
            };
            
            UpgradePopUpUI.Initialize(upgradeData);

            InitializeRequiredItems(false);
        }

        void TankUpgrade()
        {
            isElixirTank = true;

            UpgradePopupData upgradeData = new UpgradePopupData
            {
                isItemStorage = false,
                onButtonClose = () => { Exit(); },
                onButtonUpgrade = Upgrade,
                currentAmount = GameState.Get().ElixirTank.actualAmount,
                currentCapacity = GameState.Get().ElixirTank.GetAmountOnLevel(false), 
                upgradedCapacity = GameState.Get().ElixirTank.GetAmountOnLevel(true)
            };

            UpgradePopUpUI.Initialize(upgradeData);

            InitializeRequiredItems(true);
        }

        /// <summary>
        /// Builds one data object per slot. A slot gets enough-data when the held count reaches the
        /// level; otherwise it gets not-enough-data with a diamond price and a buy callback.
        /// Example: at level 3, holding 1 unit with a diamond price of 5 shows 1/3 and a price of 5
        /// × (3 − 1) = 10.
        /// </summary>
        void InitializeRequiredItems(bool isElixirTank)
        {
            GameState gameState = GameState.Get();

            MedicineRef[] currentItemRefs = new MedicineRef[3];

            int currentLvl;
            int maxLvl;

            if (isElixirTank)
            {
                currentItemRefs[0] = itemRefs[3];
                currentItemRefs[1] = itemRefs[4];
                currentItemRefs[2] = itemRefs[5];

                currentLvl = gameState.ElixirTank.actualLevel;
                maxLvl = gameState.ElixirTank.GetMaxLVL();
            }
            else
            {
                currentItemRefs[0] = itemRefs[0];
                currentItemRefs[1] = itemRefs[1];
                currentItemRefs[2] = itemRefs[2];

                currentLvl = gameState.ElixirStore.actualLevel;
                maxLvl = gameState.ElixirStore.GetMaxLVL();
            }

            IUpgradeToolPanelData[] upgradeToolsData = new IUpgradeToolPanelData[3];

            for (int i = 0; i < 3; i++)
            {
                Sprite toolSprite = ResourcesHolder.Get().GetSpriteForCure(currentItemRefs[i]);
                actualAmounts[i] = gameState.GetCureCount(currentItemRefs[i]);

                Debug.LogWarning("Actual amount for item " + i + " = " + actualAmounts[i]);

                int currentAmount = actualAmounts[i];
                int requiredAmount = currentLvl;
                // The price is computed for every slot but used only in the short branch, where
                // the difference is positive.
                int toolsPrice = ResourcesHolder.Get().medicines.cures[(int) currentItemRefs[i].type]
                .medicines[currentItemRefs[i].id].DiamondPrice
                * (currentLvl - gameState.GetCureCount(currentItemRefs[i]));

                // Holding exactly the level counts as enough. This matches Upgrade, which reports
                // a shortfall only when the level minus the count is above zero.
                if (actualAmounts[i] >= currentLvl)
                    upgradeToolsData[i] = new EnoughUpgradeToolPanelData
                    {
                        CurrentToolAmount = currentAmount,
                        RequiredToolAmount = requiredAmount,
                        ToolSprite = toolSprite,
                    };
                else
                {
                    // Copies the loop index because a lambda capturing i directly would see its
                    // final value of 3 after the loop ends.
                    int temp = i;
                    upgradeToolsData[i] = new NotEnoughUpgradeToolPanelData
                    {
                        RequiredToolAmount = requiredAmount,
                        CurrentToolAmount = currentAmount,
                        MissingToolsPrice = toolsPrice,
                        ToolSprite = toolSprite,
                        OnBuyButtonClick = () => { BuyMissing(temp); }
                    };
                }
            }

            // Always sends three entries, which UpgradeToolsPanelUI checks against its panel
            // count.
            UpgradePopUpUI.GetUpgradeToolsPanelUI().SetToolsPanel(upgradeToolsData);
        }

        /// <summary>
        /// Runs on the upgrade button. It reads the counts afresh from GameState instead of using
        /// actualAmounts.
        /// </summary>
        void Upgrade()
        {
            GameState gameState = GameState.Get();

            MedicineRef[] currentItemRefs = new MedicineRef[3];

            int currentLvl;

            if (isElixirTank)
            {
                currentItemRefs[0] = itemRefs[3];
                currentItemRefs[1] = itemRefs[4];
                currentItemRefs[2] = itemRefs[5];

                currentLvl = gameState.ElixirTank.actualLevel;
            }
            else
            {
                currentItemRefs[0] = itemRefs[0];
                currentItemRefs[1] = itemRefs[1];
                currentItemRefs[2] = itemRefs[2];

                currentLvl = gameState.ElixirStore.actualLevel;
            }

            // Holds one entry for each item that is short of the level, with the shortfall as its
            // count and a category naming tank or storage.
            var missingResouces = new List<IMissingResource>();
            foreach (var itemRef in currentItemRefs)
            {
                int count = currentLvl - gameState.GetCureCount(itemRef);
                if (count > 0)
                    missingResouces.Add(new MissingMedicine(
                        ResourcesHolder.Get().medicines.cures[(int)itemRef.type].medicines[itemRef.id],
                        count,
                        isElixirTank ? MissingResoucesCategory.UpgradeTank.ToString() : MissingResoucesCategory.UpgradeStorage.ToString(),
                        string.Empty));
            }

            // Any shortfall sends the player to the not-enough-resources popup. Both of that
            // popup's callbacks rebuild this popup for the same type and upgrade callback.
            if (missingResouces.Count > 0)
            {
                NotEnoughResourcesInitializer popup = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                popup.Open(missingResouces, false, () => { Initialize(StorageType.none, onUpgrade); },
                    () => { Initialize(StorageType.none, onUpgrade); });
            }
            else
            {
                // Each item is passed to GetCure with the level as the count, the same amount
                // checked above. EconomySource.StorageUpgrade is used for tank and storage alike.
                gameState.GetCure(currentItemRefs[0], currentLvl, EconomySource.StorageUpgrade);
                gameState.GetCure(currentItemRefs[1], currentLvl, EconomySource.StorageUpgrade);
                gameState.GetCure(currentItemRefs[2], currentLvl, EconomySource.StorageUpgrade);
                SoundsController.Instance.PlayMagicPoof();
                // The popup closes and onUpgrade runs before the store's level is raised, so the
                // callback still sees the old level.
                Exit(false);

                onUpgrade?.Invoke();

                // Raising the level by one also raises the count needed per item for the next
                // upgrade.
                if (isElixirTank)
                    gameState.ElixirTank.Upgrade(1);
                else
                    gameState.ElixirStore.Upgrade(1);
            }
        }

        /// <summary>
        /// itemID arrives as the slot index 0 to 2. For a tank it is shifted into itemRefs entries
        /// 3 to 5.
        /// </summary>
        void BuyMissing(int itemID)
        {
            if (isElixirTank)
                itemID += 3;

            GameState gameState = GameState.Get();

            MedicineRef currentItemRef = itemRefs[itemID];

            int neededCounter;
            int missingToolsPrice;

            if (isElixirTank)
            {
                // The needed count and price are recomputed here, so they reflect the counts at
                // click time. Example: at level 4, holding 1 with a unit price of 5 means 3 are
                // needed for 15 diamonds.
                neededCounter = gameState.ElixirTank.actualLevel - gameState.GetCureCount(currentItemRef);
                missingToolsPrice = ResourcesHolder.Get().medicines.cures
                                        [(int) currentItemRef.type].medicines[currentItemRef.id].DiamondPrice
                                    * neededCounter;

                if (gameState.DiamondAmount >= missingToolsPrice)
                {
                    // Paired with the Remove in the particle's completion callback, which passes
                    // the bought count.
                    UIController.get.storageCounter.Add(false);
                    
                    gameState.RemoveDiamonds(missingToolsPrice, EconomySource.MissingResourcesStorage);
                    gameState.AddResource(currentItemRef, neededCounter, true, EconomySource.StorageUpgrade);

                    // The particle starts at the mouse position, converted to world space by the
                    // main camera.
                    ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Special,
                        Camera.main.ScreenToWorldPoint(Input.mousePosition),
                        neededCounter,
                        .5f, 1.75f,
                        Vector3.one, new Vector3(1, 1, 1), ResourcesHolder.Get().GetSpriteForCure(currentItemRef),
                        completedCallBack: () => { UIController.get.storageCounter.Remove(neededCounter, false); });

                    // Rebuilds the popup so the slot switches to the enough view once the purchase
                    // covers the shortfall.
                    Initialize(StorageType.none, onUpgrade);
                }
                else
                {
                    // The analytics funnel is set before the diamond section of the shop opens.
                    AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                    
                    IAPShopUI shopUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();

                    shopUI.Open(IAPShopSection.sectionDiamonds, () => { }, true);

                    UIManager.onShowPanel(UiPanel.IAPShopPopup);
                }
            }
            else
            {
                // Same flow as the tank branch, but using the storage's level.
                neededCounter = gameState.ElixirStore.actualLevel - gameState.GetCureCount(currentItemRef);
                missingToolsPrice = ResourcesHolder.Get().medicines.cures
                                        [(int) currentItemRef.type].medicines[currentItemRef.id].DiamondPrice
                                    * neededCounter;

                if (gameState.DiamondAmount >= missingToolsPrice)
                {
                    UIController.get.storageCounter.Add(false);

                    gameState.RemoveDiamonds(missingToolsPrice, EconomySource.MissingResourcesStorage);
                    gameState.AddResource(currentItemRef, neededCounter, true, EconomySource.StorageUpgrade);

                    ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Special,
                        Camera.main.ScreenToWorldPoint(Input.mousePosition),
                        neededCounter,
                        .5f, 1.75f,
                        Vector3.one, new Vector3(1, 1, 1), ResourcesHolder.Get().GetSpriteForCure(currentItemRef),
                        completedCallBack: () => { UIController.get.storageCounter.Remove(neededCounter, false); });

                    Initialize(StorageType.none, onUpgrade);
                }
                else
                {
                    AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                    
                    IAPShopUI shopUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();

                    shopUI.Open(IAPShopSection.sectionDiamonds, () => { }, true);

                    UIManager.onShowPanel(UiPanel.IAPShopPopup);
                }
            }
        }

        void Exit(bool toStorage = true)
        {
            UIManager.onClosePanel(UiPanel.UpgradePopup);
        }
    }
}

/*
 * Builds and runs the level-up popup in two modes: Open shows the level just reached, and
 * OpenNextLevelUp previews what the next level unlocks. Both store the unlocked medicines and
 * machines in fields, open the screen and give LevelUpScreenData with a view strategy and button
 * callbacks to the controller. Then they fill the unlocked-feature scroll with medicine, building
 * and gift cards. The levelUp flag set by the entry point decides what Exit does: only after a
 * real level-up does it hand out gifts, refresh the HUD on some levels, fire notifications and run
 * per-level extras.
 */
using Hospital;
using I2.Loc;
using IsoEngine;
using MyBeautyFactory;
using SimpleUI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class LevelUpScreenInitializer : UIInitializer
    {
        //LevelUp
        private LevelUpScreenController levelUpScreenController;
        /// <summary>
        /// The three lists are set by the entry points and read by InitializeUnlockedFeatureScroll.
        /// They are iterated directly, so each must be non-null, though it may be empty.
        /// </summary>
        private List<MedicineRef> Medicines;
        private List<Rotations> Machines;
        private List<Rotations> additionalMachines;
        /// <summary>
        /// True for the reached-level popup, false for the next-level preview. ShowArrow and Exit
        /// branch on it.
        /// </summary>
        public bool levelUp;
        /// <summary>
        /// Raised with the current level when a reached-level popup is closed by either button. The
        /// preview never raises it.
        /// </summary>
        public static event Action<int> OnLevelUpPopupClose;

        /// <summary>
        /// The lists are stored by reference. Setting levelUp before InitializeLevelUp lets
        /// ShowArrow see it.
        /// </summary>
        public void Open(List<MedicineRef> unlockedMedicines, List<Rotations> unlockedMachines, List<Rotations> additionalMachines 
            )
        {
            Machines = unlockedMachines;
            Medicines = unlockedMedicines;
            this.additionalMachines = additionalMachines;

            levelUp = true;

            InitializeLevelUp();
        }
        public void OpenNextLevelUp(List<MedicineRef> medicinesOnNextLevel, List<Rotations> machinesOnNextLevel, List<Rotations> additionalMachinesOnNextLevel)
        {
            // Cleared before initializing, so a later Exit skips all reached-level steps.
            levelUp = false;

            Machines = machinesOnNextLevel;
            Medicines = medicinesOnNextLevel;
            this.additionalMachines = additionalMachinesOnNextLevel;

            InitializeNextLevel();
        }


        private void InitializeLevelUp()
        {
            // Fetched lazily from the same GameObject, so either entry point can run first.
            if (levelUpScreenController == null)
            {
                levelUpScreenController = GetComponent<LevelUpScreenController>();
            }
            // The parameterless Open of the UIInitializer base, not the public three-list Open of
            // this class.
            Open();
            var data = new LevelUpScreenData()
            {
                viewStrategy = new DefaultLevelUpPanelViewStrategy(),
                Level = GameState.Get().actualLevel,
                onCloseClick = () =>
                {
                    // Both buttons run the same sequence: notify listeners and the rate-us logic
                    // with the current level, then Exit.
                    OnLevelUpPopupClose?.Invoke(GameState.Get().actualLevel);
                    RateUsController.OnLevelUp(GameState.Get().actualLevel);
                    Exit();
                },
                onContinueClick = () =>
                {
                    OnLevelUpPopupClose?.Invoke(GameState.Get().actualLevel);
                    RateUsController.OnLevelUp(GameState.Get().actualLevel);
                    Exit();
                }
            };

            levelUpScreenController.Initialize(data);
            // The tutorial arrow is only scheduled; it appears later through Invoke.
            ShowArrow();
            InitializeUnlockedFeatureScroll();
        }
        void ShowArrow()
        {
            // Only after a real level-up to level 2. Invoke delays ShowArrowDelay by 2 seconds,
            // and Exit cancels it if the popup closes first.
            if (levelUp && GameState.Get().actualLevel == 2)
            {
                Invoke(nameof(ShowArrowDelay), 2f);
            }
        }
        void ShowArrowDelay()
        {
            // The popup may have been hidden during the delay; no arrow is shown then.
            if (!gameObject.activeSelf)
                return;

            // Anchors the tutorial hand to the continue button exposed by the controller.
            ButtonUI continueButton = levelUpScreenController.GetContinueButton();

            if (continueButton != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(continueButton.GetComponent<RectTransform>(), new Vector2(-175, -5), Vector3.one, 45f, TutorialUIController_MBF.HandAnimType.point_down, 12);

            }
        }
        void InitializeNextLevel()
        {
            // The progress bar is experience divided by the goal for the current level. For
            // example, 150 of 600 gives 0.25.
            int currentlevel = GameState.Get().actualLevel;
            int currentExp = GameState.Get().ExperienceAmount;

            if (levelUpScreenController == null)
            {
                levelUpScreenController = GetComponent<LevelUpScreenController>();
            }

            Open();
            var data = new LevelUpScreenData()
            {
                viewStrategy = new NextLevelPanelViewStrategy(),
                Level = currentlevel,
                progressBar = (float)currentExp / GameState.Get().GetExpForLevel(currentlevel),
                currentExp = currentExp,
                expGoalToNextLevel = GameState.Get().GetExpForLevel(currentlevel),
                onCloseClick = () =>
                {
                    // Preview buttons only close the popup: no events, gifts or rate-us calls.
                    Exit();
                },
                onContinueClick = () =>
                {
                    Exit();
                }
            };

            levelUpScreenController.Initialize(data);
            // true hides the new badges and moves the gift lookup one level ahead.
            InitializeUnlockedFeatureScroll(true);
        }

        private void InitializeUnlockedFeatureScroll(bool isNextLvl = false)
        {
            // Cards are added in this order: medicines, machines, additional machines, then gifts.
            AddMedToPanel(Medicines, levelUpScreenController.GetUnlockedFeatureScroll(), isNextLvl);
            AddItemsToPanel(Machines, levelUpScreenController.GetUnlockedFeatureScroll(), isNextLvl);
            AddItemsToPanel(additionalMachines, levelUpScreenController.GetUnlockedFeatureScroll(), isNextLvl);
            AddGiftsToPanel(levelUpScreenController.GetUnlockedFeatureScroll(), isNextLvl);
        }

        private void AddMedToPanel(List<MedicineRef> medList, UnlockedFeaturesScrollPanelManager scrollPanel,bool isNextLevel)
        {
            foreach (var med in medList)
            {
                // Unlocked medicines get amount 0, so no gift amount or gift image is set on their
                // cards.
                AddMedicineToPanel(med, UnlockedFeatureData.UnlockedType.Medicine, scrollPanel,0, isNextLevel);
            }
        }

        private void AddItemsToPanel(List<Rotations> itemList, UnlockedFeaturesScrollPanelManager scrollPanel, bool isNextLevel)
        {
            foreach (var item in itemList)
            {
                string buildingTitle = I2.Loc.ScriptLocalization.Get(item.infos.ShopTitle);
                string buildingDescription = I2.Loc.ScriptLocalization.Get(item.infos.ShopDescription); ;
                Sprite unlockedFeatureIcon = null;
                // Only diagnostic rooms supply a feature symbol. Other buildings leave it null, so
                // the building strategy keeps the icon hidden.
                if (item.infos is DiagnosticRoomInfo)
                {
                    unlockedFeatureIcon = (item.infos as DiagnosticRoomInfo).roomGfxSymbol;
                }
                var data = new UnlockedFeatureData()
                {
                    dataType = UnlockedFeatureData.UnlockedType.Building,
                    buildingImage = item.infos.ShopImage,
                    unlockedFeatureIcon = unlockedFeatureIcon,
                    toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                    {
                        toolTipType = ToolTipType.PlainTextDescription,
                        ToolTipTitleKey = item.infos.ShopTitle,
                        LongTextDescriptionKey = item.infos.ShopDescription
                    },
                    doesFeatureBadgeNewAppear = !isNextLevel                    

                };

                // Set after construction so the closure can capture data and show this card's own
                // tooltip. Each card gets its own closure.
                data.onPointerDown = () =>
                {
                    ToolTipController.Instance.ShowToolTip(data.toolTipData);
                };
                data.onPointerUp = () =>
                {
                    ToolTipController.Instance.HideToolTip();
                };

                scrollPanel.AddView(data);
            }
        }
        private void AddGiftsToPanel(UnlockedFeaturesScrollPanelManager scrollPanel, bool isNext)
        {

            LevelUpGift giftstoadd = null;

            // The gift table is indexed by level: the reached level, or one higher for the
            // preview.
            int level = GameState.Get().actualLevel + (isNext ? 1 : 0);

            // A level at or past the table's length gets a generated gift instead of throwing on
            // the index.
            if (level < ResourcesHolder.Get().levelUpGifts.Gifts.Length)
            {
                giftstoadd = ResourcesHolder.Get().levelUpGifts.Gifts[level];
            }
            else
            {
                giftstoadd = new LevelUpGift();
                // A fixed pair: index 0 is the coin entry and index 1 the diamond entry. Both
                // start at 0 and only one is raised below.
                giftstoadd.resources = new GiftedResources[] {
                    new GiftedResources()
                    {
                        type = ResourceType.Coin,
                        amount = 0
                    },
                    new GiftedResources()
                    {
                        type = ResourceType.Diamonds,
                        amount = 0
                    }
                };

                // Every third level gives diamonds, otherwise coins. For example, level 51 gives
                // diamonds. Level 52 gives coins equal to the shown level times the gold factor,
                // rounded up.
                if (level % 3 == 0)
                {
                    giftstoadd.resources[1].amount = BundleManager.GetDiamondAmountPerLevelUpAfter50();

                }
                else
                {
                    // For example, level 52 with a factor of 1.3 gives 67.6, rounded up to 68
                    // coins.
                    int coins = Mathf.CeilToInt(level * BundleManager.GetGoldFactorForLevelUpRewardAfter50());
                    giftstoadd.resources[0].amount = coins;
                }
            }


            // Both branches assign a gift, so this check only matters if a table entry is null.
            if (giftstoadd != null)
            {
                if (giftstoadd.resources != null && giftstoadd.resources.Length > 0)
                {
                    foreach (var item in giftstoadd.resources)
                    {
                        // Zero amounts are skipped, which drops the unused entry of a generated
                        // gift.
                        if (item.amount > 0)
                        {
                            Sprite image = null;
                            Sprite miniature = null;
                            var data = new UnlockedFeatureData();
                            data.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
                            {
                                toolTipType=ToolTipType.PlainTextDescription
                                
                            };
                            // Any resource type other than Coin is shown with diamond sprites and
                            // texts.
                            if (item.type == ResourceType.Coin)
                            {
                                image = ResourcesHolder.Get().coinsPileSprite;
                                miniature = ResourcesHolder.Get().coinSprite;
                                data.toolTipData.ToolTipTitleKey =  ResourcesHolder.Get().LocHolder.Coin;
                                data.toolTipData.LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription;

                            }
                            else
                            {
                                image = ResourcesHolder.Get().diamondsPileSprite;
                                miniature = ResourcesHolder.Get().diamondSprite;
                                data.toolTipData.ToolTipTitleKey =  ResourcesHolder.Get().LocHolder.Diamond;
                                data.toolTipData.LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.DiamondDescription;

                            }

                            // The gift type routes this card to the gift strategy.
                            data.dataType = UnlockedFeatureData.UnlockedType.Gift;
                            data.giftAmount = item.amount;
                            data.giftImage = image;
                            data.giftMiniature = miniature;
                            data.onPointerDown = () =>
                            {
                                ToolTipController.Instance.ShowToolTip(data.toolTipData);
                            };
                            data.onPointerUp = () =>
                            {
                                ToolTipController.Instance.HideToolTip();
                            };


                            scrollPanel.AddView(data);
                        }
                    }
                }
                // Medicines
                if (giftstoadd.medicines != null && giftstoadd.medicines.Length > 0)
                {
                    foreach (var item in giftstoadd.medicines)
                    {
                        if (item.amount > 0)
                        {
                            // Medicine gifts reuse AddMedicineToPanel with the Gift type and their
                            // amount. giftMiniature stays null there, so the small icon is hidden
                            // on those cards.
                            AddMedicineToPanel(item.medRef, UnlockedFeatureData.UnlockedType.Gift, scrollPanel, item.amount, isNext);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one medicine card: the tooltip type and source key follow the medicine type, and
        /// a non-zero amount also fills the gift fields. The type argument picks the strategy:
        /// Medicine or Gift.
        /// </summary>
        private void AddMedicineToPanel(MedicineRef med, UnlockedFeatureData.UnlockedType type, UnlockedFeaturesScrollPanelManager scrollPanel, int amount = 0, bool isNextLevel=false)
        {
            var data = new UnlockedFeatureData()
            {
                dataType = type,
                medicineImage = ResourcesHolder.Get().GetMedicineInfos(med).image,

            };

            // A non-zero amount makes the medicine image double as the gift image, for the gift
            // strategy.
            if (amount != 0)
            {
                data.giftAmount = amount;
                data.giftImage = ResourcesHolder.Get().GetMedicineInfos(med).image;
            }
            data.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
            // Special items show their source key and storage count; plants and the default branch
            // name the producing building's shop title.
            if (med.type == MedicineType.Special)
            {
                data.toolTipData.toolTipType = ToolTipType.SpecialItemDescription;
                data.toolTipData.SpecialItemSourceKey = ResourcesHolder.Get().GetMedicineInfos(med).SpecialItemSourceKey;
                data.toolTipData.ItemAmountInStorage = GameState.Get().GetCureCount(med);
            }
            else if (med.type == MedicineType.BasePlant)
            {
                data.toolTipData.toolTipType = ToolTipType.PlantItemDescription;
                data.toolTipData.SpecialItemSourceKey = ResourcesHolder.Get().GetMedicineInfos(med).producedIn.ShopTitle;
            }
            else if (med.type==MedicineType.BaseElixir)
            {
                data.toolTipData.toolTipType = ToolTipType.BaseElixirDescription;
            }
            else if (med.type ==MedicineType.Enhanced)
            {
                data.toolTipData.toolTipType = ToolTipType.EnhancementDescription;
            }
            else
            {
                data.toolTipData.toolTipType = ToolTipType.MedicineDescription;
                data.toolTipData.MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(med).producedIn.ShopTitle;
            }

            // Same badge rule as buildings: hidden in the preview.
            data.doesFeatureBadgeNewAppear = !isNextLevel;


            // Title, production time and storage count are set for every medicine type after the
            // branch above. For Special items this storage count repeats the earlier one.
            data.toolTipData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(med).Name;

            // Production time is cast to int before formatting, so any fractional part is dropped.
            data.toolTipData.ItemProductionTimeText = TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(med).ProductionTime);
            data.toolTipData.ItemAmountInStorage = GameState.Get().GetCureCount(med);
            data.onPointerDown = () =>
            {
                ToolTipController.Instance.ShowToolTip(data.toolTipData);
            };
            data.onPointerUp = () =>
            {
                ToolTipController.Instance.HideToolTip();
            };

            scrollPanel.AddView(data);
        }

        /// <summary>
        /// On a reached-level close, Exit cancels the pending arrow, hides the level-2 arrow,
        /// grants gifts, rebuilds the HUD on levels 2, 3 and 6, closes the panel and sends
        /// notifications. A preview close only closes the panel.
        /// </summary>
        public override void Exit()
        {
            if (levelUp)
            {
                // Stops a scheduled arrow so it cannot appear after the popup closes.
                CancelInvoke(nameof(ShowArrowDelay));

                if (GameState.Get().actualLevel == 2)
                {
                    TutorialUIController_MBF.Instance.tutorialArrowUI.Hide();
                }

                GameState.Get().ShowLevelUpGifts();

                if (GameState.Get().actualLevel == 2 || GameState.Get().actualLevel == 3 || GameState.Get().actualLevel == 6)
                {
                    var init = new HUDPanelInitialize();
                    // The first argument reduces to "tutorial off or level above 1", which is true
                    // for each of the three levels checked here.
                    init.InitializeHome(!TutorialValues_MBF.IsTutorialEnabled() || (TutorialValues_MBF.IsTutorialEnabled() && GameState.Get().actualLevel > 1), false);
                }
            }

            // The panel closes before the notifications fire, so listeners run with the popup
            // already closed.
            UIManager.onClosePanel(UiPanel.LevelUpScreen);

            if (levelUp)
            {
                // Both notification channels receive the same level.
                NotificationCenter.Instance.LevelReachedAndClosed.Invoke(new LevelReachedAndClosedEventArgs(GameState.Get().actualLevel));
                NotificationCenter.Instance.LevelReachedAndClosedNonLinear.Invoke(new LevelReachedAndClosedEventArgs(GameState.Get().actualLevel));
                DoAdditionalStuffOnLevelUp();

            }
        }

        /// <summary>
        /// Extra level-up actions keyed by the reached level; only level 2 has one.
        /// </summary>
        void DoAdditionalStuffOnLevelUp()
        {
            if (GameState.Get().actualLevel == 2)
            {
                //Harvest all probe eggs
                ProbeTable.HarvestAll();
            }
        }
    }
}

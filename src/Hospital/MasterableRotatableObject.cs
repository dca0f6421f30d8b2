/*
 * Gives a rotatable object a mastery level whose rules come from MasterySystemParser config looked
 * up by the object's tag. Init runs before the base initialization in both the fresh and the saved
 * path, so the config is present and the level starts at 1 first; loading from a save then
 * replaces that level. The player level needed, the upgrade item amount and the multipliers come
 * from per-level Parameters tables while these cover the level, and otherwise from AlgorithmHolder
 * formulas. Level changes push through the abstract UpdateMasteryMultipliers and
 * RefreshMasteryView, and sendEventToDelta keeps analytics quiet while loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

namespace Hospital
{
    public abstract class MasterableRotatableObject : RotatableObject
    {
        int currentMasteryLevel = 0;
        private bool sendEventToDelta;

        /// <summary>
        /// Assigning a negative value through this setter is silently ignored, but the methods
        /// below write the field directly.
        /// </summary>
        public int CurrentMasteryLevel
        {
            get { return currentMasteryLevel; }
            private set
            {
                if (value < 0)
                    return;

                currentMasteryLevel = value;
            }
        }

        /// <summary>
        /// Reads through masterableConfigData on each access, so it throws a NullReferenceException
        /// while that config is null; the empty setter discards assignments.
        /// </summary>
        public List<MedicineRef> MasteryUpgradeItems
        {
            get { return masterableConfigData.MasteryUpgrades.UpgradeItems; }
            private set { }
        }

        private MasterableConfigData masterableConfigData;
        public MasterableConfigData MasterableConfigData { get { return masterableConfigData; } set { masterableConfigData = value; } }

        /// <summary>
        /// The base call always receives false for addWithoutValidation, whatever the caller
        /// passes.
        /// </summary>
        public override void Initialize(Rotations info, IsoEngine.Vector2i position, Rotation rotation = Rotation.North,
            State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            // Init first, so the config and the starting level are in place before base
            // initialization.
            Init(info);
            base.Initialize(info, position, rotation, _state, shouldDisappear, false);
        }

        public int GetPlayerLevelForNextMastery()
        {
            // The table is used while it has an entry for the current level; with Parameters {3,
            // 7, 12}, level 1 gives RoundToInt(7) = 7, and level 3 falls through to the formula
            // with AlgorithmParameters[2], [1] and the level.
            if (masterableConfigData.UnlockLevels.Parameters != null && masterableConfigData.UnlockLevels.Parameters.Length > 0 && CurrentMasteryLevel < masterableConfigData.UnlockLevels.Parameters.Length)
            {
                return Mathf.RoundToInt(masterableConfigData.UnlockLevels.Parameters[CurrentMasteryLevel]);
            }
            else
            {
                return AlgorithmHolder.GetMasterableNextPlayerLevel(masterableConfigData.UnlockLevels.AlgorithmParameters[2], masterableConfigData.UnlockLevels.AlgorithmParameters[1], CurrentMasteryLevel);
            }
        }

        public int GetUpgradeItemAmountForNextMastery()
        {
            // Same table-then-formula rule as GetPlayerLevelForNextMastery, applied to the
            // MasteryUpgrades data.
            if (masterableConfigData.MasteryUpgrades.Parameters != null && masterableConfigData.MasteryUpgrades.Parameters.Length > 0 && CurrentMasteryLevel < masterableConfigData.MasteryUpgrades.Parameters.Length)
            {
                return Mathf.RoundToInt(masterableConfigData.MasteryUpgrades.Parameters[CurrentMasteryLevel]);
            }
            else
            {
                return AlgorithmHolder.GetMasterableNextUpgradeItemAmount(masterableConfigData.MasteryUpgrades.AlgorithmParameters[2], masterableConfigData.MasteryUpgrades.AlgorithmParameters[1], CurrentMasteryLevel);
            }
        }

        public int GetMaxMasteryLevelTreshold()
        {
            return masterableConfigData.GetMaxLevelTreshold();
        }

        public int GetMinMasteryLevelTreshold()
        {
            return masterableConfigData.GetMinLevelTreshold();
        }

        public float GetMasterableMultiplier(MasterableMultiplierType masterableMultiplierType, bool forNextLevel = false)
        {
            MasteryDataMultiplier masteryDataMultiplier = this.MasterableConfigData.GetMasterableMultiplier(masterableMultiplierType);
            if (masteryDataMultiplier != null)
            {
                // The level is shifted by the multiplier's minimum threshold; with Min 2 and level
                // 4, forNextLevel gives index 5 - 2 = 3.
                int index = (forNextLevel ? CurrentMasteryLevel + 1 : CurrentMasteryLevel) - masteryDataMultiplier.Threshold_Parameter_Min;
                int threshold = masteryDataMultiplier.Threshold_Parameter_Max - masteryDataMultiplier.Threshold_Parameter_Min;

                if (masteryDataMultiplier.Parameters != null && masteryDataMultiplier.Parameters.Length > 0 && index < masteryDataMultiplier.Parameters.Length)
                {
                    // Levels below the minimum threshold use the first table entry.
                    if (index < 0)
                    {
                        return masteryDataMultiplier.Parameters[0];
                    }
                    else if (index >= masteryDataMultiplier.Threshold_Parameter_Max)
                    {
                        // An index that reaches Threshold_Parameter_Max uses the last table entry.
                        return masteryDataMultiplier.Parameters[masteryDataMultiplier.Parameters.Length - 1];
                    }

                    return masteryDataMultiplier.Parameters[index];
                }
                else
                {
                    // The formula index is capped at Max - Min; with Min 1, Max 5 and level 9,
                    // index 8 becomes 4.
                    if (index > threshold)
                    {
                        index = threshold;
                    }
                    // Time uses AlgorithmParameters[0] and [2]; every other type goes through the
                    // coin formula with [2] and [1].
                    switch (masterableMultiplierType)
                    {
                        case MasterableMultiplierType.Coin:
                            return AlgorithmHolder.GetMasterableMultiplierCoins(masteryDataMultiplier.AlgorithmParameters[2],
                                masteryDataMultiplier.AlgorithmParameters[1], index);
                        case MasterableMultiplierType.Exp:
                            return AlgorithmHolder.GetMasterableMultiplierCoins(masteryDataMultiplier.AlgorithmParameters[2],
                                masteryDataMultiplier.AlgorithmParameters[1], index);
                        case MasterableMultiplierType.Time:
                            return AlgorithmHolder.GetMasterableMultiplierTime(masteryDataMultiplier.AlgorithmParameters[0],
                                masteryDataMultiplier.AlgorithmParameters[2], index);
                        default:
                            return AlgorithmHolder.GetMasterableMultiplierCoins(masteryDataMultiplier.AlgorithmParameters[2],
                                masteryDataMultiplier.AlgorithmParameters[1], index);
                    }
                }
            }

            // A type with no multiplier config yields the neutral factor 1.
            return 1;
        }

        /// <summary>
        /// True when the current or next level lies within the inclusive Min to Max range; a
        /// multiplier entry for the type must exist, since it is dereferenced without a null check.
        /// </summary>
        public bool CheckMasterableWillBeActiveInNextLevelForType(MasterableMultiplierType masterableType, bool forNextLevel)
        {
            MasteryDataMultiplier masteryDataMultiplier = this.MasterableConfigData.GetMasterableMultiplier(masterableType);

            var index = forNextLevel ? CurrentMasteryLevel + 1 : CurrentMasteryLevel;
            if (index >= masteryDataMultiplier.Threshold_Parameter_Min && index <= masteryDataMultiplier.Threshold_Parameter_Max)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Amounts of zero or less are ignored, and the level is not capped here, so callers check
        /// CanUpdateMastery first. Multipliers are updated before the views refresh, so the views
        /// show the new values.
        /// </summary>
        public void AddMasteryLevel(int amount)
        {
            if (this.MasterableConfigData == null)
            {
                Debug.LogError("MasterableConfigData is null");
                return;
            }

            if (amount <= 0)
                return;

            currentMasteryLevel += amount;
            UpgradeMedsDebug();

            UpdateMasteryMultipliers();
            RefreshMasteryView();

            UpdateHoverStars();
            RefreshInfoPopup();

            // sendEventToDelta is false only while LoadFromString runs, so loading a save reports
            // nothing.
            if (sendEventToDelta)
                AnalyticsController.instance.ReportMastershipGain(info.infos.Tag, false, currentMasteryLevel);
        }

        /// <summary>
        /// Needs both the player level for the next mastery and a current level below the maximum
        /// threshold.
        /// </summary>
        public bool CanUpdateMastery()
        {
            int playerLevelForNextMastery = GetPlayerLevelForNextMastery();
            if (GameState.Get().actualLevel >= playerLevelForNextMastery
                && currentMasteryLevel < GetMaxMasteryLevelTreshold())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports through notBought: false after a purchase, true when diamonds are short, in
        /// which case the diamond section of the IAP shop is opened.
        /// </summary>
        public void BuyUpgrade(ref bool notBought)
        {
            int cost = CalcSpeedUpPrice();

            // The price comes from CalcSpeedUpPrice and is compared with the player's diamonds
            // before any are removed.
            if (GameState.Get().DiamondAmount >= cost)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.MastershipUpgrade, true);
                sendEventToDelta = false;
                sendEventToDelta = true;

                notBought = false;

                AddMasteryLevel(1);
                NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));

                AnalyticsController.instance.ReportMastershipGain(info.infos.Tag, true, currentMasteryLevel);
            }
            else
            {
                notBought = true;

                // The funnel is set before the shop opens, so the shop visit is attributed to
                // missing diamonds.
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                MyBeautyFactory.IAPShopUI iap = UIManager.onGetPanelReference(UiPanel.IAPShopPopup)
                    .GetComponent<MyBeautyFactory.IAPShopUI>();
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iap.Open(IAPShopSection.sectionDiamonds, () => { }, true);
            }
        }

        public int CalcSpeedUpPrice()
        {
            return 0;
        }

        /// <summary>
        /// Called with showAnimation true after AddMasteryLevel and false from SetMasteryLevel.
        /// </summary>
        public abstract void RefreshMasteryView(bool showAnimation = true);

        /// <summary>
        /// The saved form is just the level in decimal, for example "4".
        /// </summary>
        protected string SaveToStringMastership()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(currentMasteryLevel.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// The level is read from the third ';' field, split on '/' with empty parts dropped;
        /// "a;b;4/" gives 4. A missing or empty field gives 0, and int.Parse throws on a
        /// non-numeric first part.
        /// </summary>
        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            base.LoadFromString(save, timePassed, actionsDone);

            var splittedData = save.Split(';');

            // Turned off during loading and back on at the end, so the level changes made here
            // send no analytics.
            sendEventToDelta = false;
            if (splittedData.Length > 2)
            {
                List<string> actualPositionDir = splittedData[2].Split('/').Where(p => p.Length > 0).ToList();

                if (actualPositionDir.Count > 0)
                {
                    SetMasteryLevel(int.Parse(actualPositionDir[0]));
                }
                else
                {
                    SetMasteryLevel(0);
                }
            }
            else
            {
                SetMasteryLevel(0);
            }

            sendEventToDelta = true;
        }

        /// <summary>
        /// Init first, giving the object its config and level 1 before the saved data is loaded.
        /// </summary>
        public override void InitializeFromSave(string save, Rotations info, float timePassed)
        {
            Init(info);
            base.InitializeFromSave(save, info, timePassed);
        }

        public virtual void SetMasteryProgressOnFirstTimeInSpecialCases() { }

        /// <summary>
        /// Negative levels become 0 through a recursive call. Unlike AddMasteryLevel it refreshes
        /// without animation and updates neither hover stars nor analytics.
        /// </summary>
        protected void SetMasteryLevel(int level)
        {
            if (this.MasterableConfigData == null)
            {
                Debug.LogError("MasterableConfigData is null");
                return;
            }

            if (level < 0)
            {
                SetMasteryLevel(0);
                return;
            }

            currentMasteryLevel = level;

            UpdateMasteryMultipliers();
            RefreshMasteryView(false);
            RefreshInfoPopup();
        }
        void UpgradeMedsDebug()
        {
            foreach(var item in MasteryUpgradeItems)
            {
                Debug.LogError(item.ToString());
            }

        }
        /// <summary>
        /// Stores info and fetches the config by tag. If the parser is missing it returns with the
        /// config unset. If the config is null, SetMasteryLevel logs and returns, so the level
        /// stays as it was.
        /// </summary>
        void Init(Rotations info)
        {
            this.info = info;
            if (MasterySystemParser.Instance == null)
            {
                Debug.LogError("MasterySystemParser.Instance is null");
                return;
            }
            this.MasterableConfigData = MasterySystemParser.Instance.GetMasterableConfigData(this.info.infos.Tag);

            if (masterableConfigData == null)
            {
                Debug.LogError("masterableConfigData is null");
            }

            SetMasteryLevel(1);
        }

        /// <summary>
        /// Only a MastershipHover that is currently the active hover gets its stars updated.
        /// </summary>
        private void UpdateHoverStars()
        {
            if (UIController.get.ActiveHover != null && UIController.get.ActiveHover is SimpleUI.MastershipHover)
            {
                ((SimpleUI.MastershipHover)UIController.get.ActiveHover).UpdateStars();
            }
        }

        protected abstract void UpdateMasteryMultipliers();

        protected void RefreshInfoPopup()
        {
        }

        public abstract int CalcTimeToMastershipUpgrade();
    }
}

/// <summary>
/// Pairs an amount with a level; marked Serializable so Unity can serialize its public fields.
/// </summary>
[Serializable]
public class ObjectLevelAmount
{
    public int Amount;
    public int Level;
}

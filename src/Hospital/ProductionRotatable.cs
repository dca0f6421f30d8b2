using System.Globalization;
using BadgeSystem;
using Hospital.Story.Actions;
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A storage building (the item storage or the plant tank). Its capacity grows with its level:
    /// the config's base value at level 1 plus its increment for every level above. A tap opens
    /// the storage screen on its tab. The level is saved after the base data: "base;level".
    /// </summary>
    public abstract class ProductionRotatable : RotatableObject
    {
        /// <summary>
        /// Upgrade level, 1 when built.
        /// </summary>
        public int actualLevel = 1;

        /// <summary>
        /// Items it holds now.
        /// </summary>
        public abstract int actualAmount { get; }

        /// <summary>
        /// The tab of the storage screen it opens.
        /// </summary>
        protected abstract StorageType StorageTab { get; }

        /// <summary>
        /// Capacity at level 1, from the config.
        /// </summary>
        protected abstract int BaseValue { get; }

        /// <summary>
        /// Capacity added by every level above 1, from the config.
        /// </summary>
        protected abstract int Incrementation { get; }

        /// <summary>
        /// Makes this the game's storage of its kind.
        /// </summary>
        protected abstract void Register();

        /// <summary>
        /// Stops being the game's storage of its kind.
        /// </summary>
        protected abstract void Unregister();

        /// <summary>
        /// Capacity at the current level, or at the next one: base 30 and increment 10 give 30
        /// at level 1 and 50 at level 3.
        /// </summary>
        public int GetAmountOnLevel(bool nextLevel)
        {
            int level = nextLevel ? actualLevel + 1 : actualLevel;
            return BaseValue + Incrementation * Mathf.Max(0, level - 1);
        }

        /// <summary>
        /// The config sets no highest level, so a storage can always be upgraded once more.
        /// </summary>
        public int GetMaxLVL()
        {
            return int.MaxValue;
        }

        /// <summary>
        /// Raises the level (the upgrade items were already taken).
        /// </summary>
        public void Upgrade(int levels)
        {
            if (levels <= 0)
            {
                return;
            }
            actualLevel += levels;
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.COMPLETE, StoryAction.StoryActionSubject.PRODUCTION_BUILDING, levels, Tag));
            BadgeNotificationCenter.onBadgeRefreshDemand();
        }

        public override void Initialize(Rotations info, IsoEngine.Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            base.Initialize(info, position, rotation, _state, shouldDisappear, addWithoutValidation);
            Register();
        }

        public override void InitializeFromSave(string save, Rotations info, float timePassed)
        {
            base.InitializeFromSave(save, info, timePassed);
            Register();
        }

        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            base.LoadFromString(save, timePassed, actionsDone);
            string[] parts = save.Split(';');
            int level;
            if (parts.Length > 1 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out level))
            {
                actualLevel = Mathf.Max(1, level);
            }
        }

        protected override string SaveToString()
        {
            return base.SaveToString() + ";" + Checkers.CheckedAmount(actualLevel, 1, int.MaxValue, Tag + " level: ").ToString(CultureInfo.InvariantCulture);
        }

        protected override void OnClickWorking()
        {
            if (visitingMode)
            {
                return;
            }
            UIController_MBF.get.StorageInitializer.Initialize(StorageTab, this);
            UIManager.onShowPanel(UiPanel.StorageScreen);
        }

        /// <summary>
        /// Message 1 carries the seconds the game spent away; they are applied to the timers.
        /// </summary>
        public override void Notify(int id, object parameters = null)
        {
            base.Notify(id, parameters);
            if (id == 1 && parameters is float)
            {
                EmulateTime((float)parameters);
            }
        }

        public override void IsoDestroy()
        {
            Unregister();
            base.IsoDestroy();
        }

        protected override BadgeParent GetBadgeParent()
        {
            return BadgeParent.Storage;
        }

        protected override StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return StoryAction.StoryActionSubject.PRODUCTION_BUILDING;
        }
    }
}

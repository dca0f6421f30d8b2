using System;
using System.Collections.Generic;
using Hospital;

namespace MyBeautyFactory.BoxOpening
{
    /// <summary>
    /// A box of rewards the player opens. Collect puts every reward into GameState once, reports
    /// the box, runs the save callback and, for an instant-save box, saves the game; NotifyClose
    /// runs the close callback once the box screens are done. GetReward hands the rewards out one
    /// by one (each given as it is handed out) and collects the box after the last.
    /// </summary>
    public abstract class BaseBoxModel
    {
        private const string TAP_TO_OPEN_TERM = "UNBOXING_TAP_TO_OPEN";
        private const string TAP_TO_COLLECT_TERM = "UNBOXING_TAP_TO_COLLECT";

        /// <summary>
        /// The box's asset type, set by boxes whose look is chosen by their creator.
        /// </summary>
        protected BoxAssetsDatabase.BoxAssetsType arb;

        private readonly Action onSaveCallback;
        private readonly Action onCloseCallback;
        private readonly bool instantSave;
        private int nextRewardIndex;
        private bool collected;
        private bool closed;

        public List<GiftReward> Rewards { get; private set; }

        /// <summary>
        /// Rewards still booked under the generic gift source are booked under the box's own source.
        /// </summary>
        protected BaseBoxModel(List<GiftReward> rewards, Action onSaveCallback, Action onCloseCallback, bool instantSave)
        {
            // A list of its own: a caller may clear its list once the box is handed over (the concierge does).
            Rewards = rewards != null ? new List<GiftReward>(rewards) : new List<GiftReward>();
            Rewards.RemoveAll(reward => reward == null);
            this.onSaveCallback = onSaveCallback;
            this.onCloseCallback = onCloseCallback;
            this.instantSave = instantSave;

            EconomySource source = GetEconomySource();
            foreach (GiftReward reward in Rewards)
            {
                if (reward.EconomySource == EconomySource.GiftReward)
                {
                    reward.EconomySource = source;
                }
            }
        }

        public abstract BoxAssetsDatabase.BoxAssets GetAssets();

        public abstract BoxAssetsDatabase.BoxAssetsType GetBoxType();

        public abstract EconomySource GetEconomySource();

        public abstract string GetTopTitle();

        protected abstract void ReportBoxCollected();

        public virtual string GetBottomBoxText(GiftReward reward = null)
        {
            return TAP_TO_OPEN_TERM;
        }

        public virtual string GetBottomItemText(GiftReward reward = null)
        {
            return TAP_TO_COLLECT_TERM;
        }

        /// <summary>
        /// The name term of a box type, from the box assets database.
        /// </summary>
        public string GetBoxNameTerm(BoxAssetsDatabase.BoxAssetsType boxType)
        {
            ResourcesHolder holder = ResourcesHolder.Get();
            string term = holder != null && holder.boxAssetsDatabase != null ? holder.boxAssetsDatabase.GetBoxNameTerm(boxType) : null;
            return string.IsNullOrEmpty(term) ? "-" : term;
        }

        public void SetAllRewardsEconomySource(EconomySource source)
        {
            foreach (GiftReward reward in Rewards)
            {
                reward.EconomySource = source;
            }
        }

        /// <summary>
        /// Gives every reward not given yet. Only the first call reports and saves.
        /// </summary>
        public void Collect()
        {
            foreach (GiftReward reward in Rewards)
            {
                reward.Collect();
            }

            if (collected)
            {
                return;
            }
            collected = true;

            ReportBoxCollected();
            if (onSaveCallback != null)
            {
                onSaveCallback();
            }
            if (instantSave && SaveDynamoConnector.Instance != null)
            {
                SaveDynamoConnector.Instance.InstantSave();
            }
        }

        /// <summary>
        /// The next reward, already given; null once all were handed out, when the box is
        /// collected.
        /// </summary>
        public GiftReward GetReward()
        {
            if (nextRewardIndex < Rewards.Count)
            {
                GiftReward reward = Rewards[nextRewardIndex];
                nextRewardIndex++;
                reward.Collect();
                return reward;
            }

            Collect();
            return null;
        }

        /// <summary>
        /// Premium when a collected item lets a relax client start, Normal when it lets a wave
        /// client start, None otherwise.
        /// </summary>
        public CosmeticReadyIndicatorType GetCosmeticReadyIndicatoryType()
        {
            CosmeticReadyIndicatorType result = CosmeticReadyIndicatorType.None;
            foreach (GiftReward reward in Rewards)
            {
                MedicineRef medicine = reward.GetRewardMedicineRef();
                if ((object)medicine == null)
                {
                    continue;
                }
                CosmeticReadyIndicatorType type = GameState.Get().CheckIfShouldShowPatientReadyFloatIcon(medicine, reward.amount);
                if (type == CosmeticReadyIndicatorType.Premium)
                {
                    return type;
                }
                if (type == CosmeticReadyIndicatorType.Normal)
                {
                    result = type;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the close callback once.
        /// </summary>
        public void NotifyClose()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            if (onCloseCallback != null)
            {
                onCloseCallback();
            }
        }
    }
}

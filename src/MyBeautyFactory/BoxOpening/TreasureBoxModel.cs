/*
 * Describes a treasure chest box with a fixed chest type, no assets from the database and rewards
 * credited as treasure. It uses fixed text keys for the tap-to-open and tap-to-collect prompts.
 * The reward list and callbacks go to the base model, and the title is the tag passed in.
 */
using System.Collections.Generic;

namespace MyBeautyFactory.BoxOpening
{
    public class TreasureBoxModel : BaseBoxModel
    {
        private Queue<GiftReward> rewards;
        private string tag;

        public TreasureBoxModel(List<GiftReward> rewards, string tag, System.Action onSaveCallback = null, 
            System.Action onCloseCallback = null, bool instantSave = true) 
            : base(rewards, onSaveCallback, onCloseCallback, instantSave)
        {
            this.tag = tag;
        }

        private void SetRewardsEconomySource()
        {
            foreach (GiftReward reward in rewards)
            {
                reward.EconomySource = GetEconomySource();
            }
        }

        public override BoxAssetsDatabase.BoxAssets GetAssets()
        {
            // Returns null rather than an entry from the box assets database.
            return null;
        }

        public override EconomySource GetEconomySource()
        {
            return EconomySource.Treasure;
        }

        public override string GetTopTitle()
        {
            return tag;
        }

        protected override void ReportBoxCollected()
        {
        }

        /// <summary>
        /// The reward argument is not read, so every reward shows the same key.
        /// </summary>
        public override string GetBottomBoxText(GiftReward reward = null)
        {
            return "UNBOXING_TAP_TO_OPEN";
        }

        public override string GetBottomItemText(GiftReward reward = null)
        {
            return "UNBOXING_TAP_TO_COLLECT";
        }

        public override BoxAssetsDatabase.BoxAssetsType GetBoxType()
        {
            return BoxAssetsDatabase.BoxAssetsType.TreasureChest;
        }
    }
}

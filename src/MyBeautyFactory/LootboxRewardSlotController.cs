/*
 * View holder for one lootbox reward slot. On creation it activates its GameObject and lets the
 * strategy stored in its data fill the slot UI, so the data's viewStrategy must be set.
 * SpawnGiftParticle forwards to the UI to pay the reward out.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LootboxRewardSlotController : SmartUI.IItemViewHolder<LootboxRewardSlotData, LootboxRewardSlotUI>
    {
        #region Methods

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(LootboxRewardSlotData data)
        {
            LootboxRewardSlotUI panel = GetPopupUI();
            // The strategy comes from the field while the data comes from the parameter;
            // OnViewCreate passes the same object for both.
            this.data.viewStrategy.SetView(data, panel);
        }

        public void SpawnGiftParticle(bool isShopAd = false)
        {
            LootboxRewardSlotUI panel = GetPopupUI();
            panel.SpawnGiftParticle(isShopAd);
        }

        #endregion
    }
}

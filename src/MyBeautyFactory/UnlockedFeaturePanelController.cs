/*
 * Item view holder for the unlocked-features scroll. When a view is created, it activates its
 * GameObject and renders the held data through the strategy registered for the data's dataType. On
 * destroy, it deactivates the GameObject. Each holder builds its own dictionary of strategy
 * instances.
 */
using SmartUI;
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class UnlockedFeaturePanelController : IItemViewHolder<UnlockedFeatureData, UnlockedFeaturePanelUI>
    {
        /// <summary>
        /// One strategy per UnlockedType. A type missing here logs an error and leaves the card as
        /// it was.
        /// </summary>
        private Dictionary<UnlockedFeatureData.UnlockedType, UnlockedFeaturePanelViewStrategy> strategies = new Dictionary<UnlockedFeatureData.UnlockedType, UnlockedFeaturePanelViewStrategy>
        {
            {UnlockedFeatureData.UnlockedType.Building, new BuildingUnlockedFeaturePanelViewStrategy() },
            {UnlockedFeatureData.UnlockedType.Gift, new GiftUnlockedFeaturePanelViewStrategy() },
            {UnlockedFeatureData.UnlockedType.Medicine, new MedicineUnlockedFeaturePanelViewStrategy() },
            {UnlockedFeatureData.UnlockedType.StoryChapter, new StoryChapterUnlockedFeaturePanelViewStrategy() }
        };
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            // data is the item inherited from the holder base.
            SetUnlockedFeatureCardData(data);
        }

        private void SetUnlockedFeatureCardData(UnlockedFeatureData featureData)
        {
            if (gameObject == null)
            {
                Debug.LogError("controller is null");
                return;
            }

            // The card UI that the chosen strategy writes into. Without it, the card is not
            // rendered.
            var ui = GetPopupUI();

            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            // Lookup by dataType, so a Gift card always uses the gift layout even if it carries a
            // medicine image.
            if (strategies.TryGetValue(featureData.dataType, out UnlockedFeaturePanelViewStrategy viewStrategy))
            {
                viewStrategy.SetView(featureData, ui);
            }
            else
            {
                Debug.LogError("View strategy not found");
            }
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}

using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    /// <summary>
    /// Acts as the view holder for one selected-product slot. While enabled, it listens for
    /// medicine amount changes and refreshes itself when the change concerns its own medicine.
    /// Unsubscribing in OnDisable keeps inactive slots from reacting.
    /// </summary>
    public class EnhancedShelfSelectedProductController : IItemViewHolder<EnhancedShelfSelectedProductData, EnhancedShelfSelectedProductUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }
        
        public override void OnViewDestroy()
        {
        }

        private void OnEnable()
        {
            GameState.onMedicineAmountChanged += OnEnchancementsUpdate;
        }

        private void OnDisable()
        {
            GameState.onMedicineAmountChanged -= OnEnchancementsUpdate;
        }

        protected void SetCardData(EnhancedShelfSelectedProductData data)
        {
            var ui = GetPopupUI();
            data.viewStrategy.SetView(data, ui);
        }

        /// <summary>
        /// Ignores changes to any other medicine. For a match, it rereads the stored count from the
        /// game state into the same data object and then reinitializes the view with it.
        /// </summary>
        private void OnEnchancementsUpdate(MedicineRef enchancement)
        {
            if (!data.Medicine.GetMedicineRef().Equals(enchancement))
            {
                return;
            }
            data.currentAmount = GameState.Get().GetCureCount(data.Medicine.GetMedicineRef());
            Initialize(data);
        }
    }
}

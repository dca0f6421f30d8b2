using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    /// <summary>
    /// A product on a production hover, dragged from there onto its machine. Its badge shows while
    /// the clients still need the product (MedicineBadgeHintsController).
    /// </summary>
    public class ProductionHoverDraggableElement : BaseHoverElement
    {
        [SerializeField] private Image medicineImage = null;

        private MedicineRef medicine;

        /// <summary>
        /// Shows the product; the prefab is the draggable copy made when it is picked up.
        /// </summary>
        public void Initialize(MedicineRef medicine, GameObject prefab, ScrollRect scrollRect)
        {
            this.medicine = medicine;
            pref = prefab;
            if (medicineImage != null && medicine != null)
            {
                medicineImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicine);
            }
            base.Initialize(prefab, scrollRect, false);
            UpdateBadgeVisibility();
        }

        public MedicineRef GetMedicine()
        {
            return medicine;
        }

        public override void UpdateBadgeVisibility()
        {
            HasBadgeVisible = medicine != null && MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(medicine) > 0;
            if (neededIndicator != null)
            {
                neededIndicator.SetActive(HasBadgeVisible);
            }
        }
    }
}

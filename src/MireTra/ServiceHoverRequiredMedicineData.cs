/*
 * Values one required-medicine entry is drawn from, read by its view strategy. The two counts
 * decide how the amount text is coloured.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MireTra
{
    public class ServiceHoverRequiredMedicineData
    {
        public ServiceHoverRequiredMedicineViewStrategy viewStrategy;

        public Sprite cosmeticSprite;
        public int currentCosmeticAmount;
        public int requiredCosmeticAmount;

        public UnityAction onPointerDown;
    }
}

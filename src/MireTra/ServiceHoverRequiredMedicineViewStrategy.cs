/*
 * Copies every field of a required-medicine data object except the strategy itself onto its UI in
 * one pass.
 */
namespace MireTra
{
    public class ServiceHoverRequiredMedicineViewStrategy
    {
        public void SetView(ServiceHoverRequiredMedicineData data, ServiceHoverRequiredMedicineUI panelUI)
        {
            panelUI.SetCosmeticIcon(data.cosmeticSprite);
            panelUI.SetCosmeticAmount(data.currentCosmeticAmount, data.requiredCosmeticAmount);
            panelUI.SetOnPointerDown(data.onPointerDown);
        }
    }
}

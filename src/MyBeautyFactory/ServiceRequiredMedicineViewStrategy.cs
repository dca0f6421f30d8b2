/*
 * The single, non-abstract look for a medicine row. It copies the icon and amounts onto the UI and
 * passes the pointer up, down and drag-start actions straight through, null included, with no
 * checks of its own.
 */
namespace MyBeautyFactory
{
    public class ServiceRequiredMedicineViewStrategy
    {
        public void SetView(ServiceRequiredMedicineData serviceRequiredMedicineData, ServiceRequiredMedicineUI serviceRequiredMedicineUI)
        {
            serviceRequiredMedicineUI.SetMedicineIcon(serviceRequiredMedicineData.icon);
            serviceRequiredMedicineUI.SetMedicineAmount(serviceRequiredMedicineData.currentAmount, serviceRequiredMedicineData.requiredAmount);
            serviceRequiredMedicineUI.SetOnPointerUpHandler(serviceRequiredMedicineData.onPointerUp);
            serviceRequiredMedicineUI.SetOnPointerDownHandler(serviceRequiredMedicineData.onPointerDown);
            serviceRequiredMedicineUI.SetOnPOinterDragHandler(serviceRequiredMedicineData.onDragStart);
        }
    }
}

/*
 * Applies requirement data to a slot UI: icon, pointer up and down callbacks and coloured amount
 * text. It then activates the slot's game object, so a previously hidden slot shows.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionRequiredView : MonoBehaviour
    {
        public void SetView(ProductionRequiredData requiredData, ProductionRequiredUI requiredUI)
        {
            requiredUI.SetItemImage(requiredData.itemImage);
            requiredUI.SetOnPointerUpHandler(requiredData.OnPointerUp);
            requiredUI.SetOnPointerDownHandler(requiredData.OnPointerDown);
            requiredUI.SetAmountText(requiredData.currentAmount, requiredData.requiredAmount);
            requiredUI.SetObjectActive(true);
        }
    }
}

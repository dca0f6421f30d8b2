/*
 * Plain data for one medicine row. The amounts decide the checkmark and colours, and the view
 * strategy wires the three pointer actions to the row's handlers.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ServiceRequiredMedicineData
    {
        public ServiceRequiredMedicineViewStrategy viewStrategy;

        public Sprite icon;
        public int currentAmount;
        public int requiredAmount;
        public UnityAction onPointerDown;
        public UnityAction onPointerUp;
        public ToolTipData toolTipData;
        public UnityAction onDragStart;
    }
}

/*
 * Holds the plain data for one draggable shelf offer: the drag and pointer callbacks, the icon,
 * the owned amount, the tooltip contents and the medicine the offer represents.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EnhancedShelfOfferData
    {
        public EnhancedShelfOfferViewStrategy viewStrategy;
        public UnityAction onBeginDrag;
        public UnityAction onDrag;
        public UnityAction onPointerUp;
        public UnityAction onPointerDown;
        public Sprite sprite;
        public int currentAmount;
        public ToolTipData toolTipData;
        public Hospital.MedicineDatabaseEntry Medicine;
    }
}

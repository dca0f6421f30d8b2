/*
 * MonoBehaviour for one production slot. It sets the sprite, material, frame and needed-amount
 * badge, sizes the item by selection, and wires pointer and drag callbacks plus triggers that pass
 * drag events on to a ScrollRect.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionSoltUI : MonoBehaviour
    {
        [SerializeField]
        public Image sprite = null;

        [SerializeField]
        RectTransform itemRect = null;

        [SerializeField]
        private GameObject frame = null;

        [SerializeField]
        private TextMeshProUGUI needAmountText = null;

        [SerializeField]
        private GameObject needAmount = null;

        [SerializeField]
        private DragUI dragUI = null;

        [SerializeField]
        private PointerDownUI pointerDownUI = null;

        [SerializeField]
        private OnDragTrigger onDragTrigger = null;

        [SerializeField]
        private OnBeginDragTrigger onBeginDragTrigger = null;

        [SerializeField]
        private OnEndDragTrigger onEndDragTrigger = null;

        /// <summary>
        /// How far the item rect extends past its anchors on every side when selected; the
        /// deselected value applies otherwise.
        /// </summary>
        [SerializeField]
        private float selectedMedicineOffsets = 40;

        [SerializeField]
        private float deselectedMedicineOffsets = 20;

        public void SetVisible(bool active)
        {
            this.gameObject.SetActive(active);
        }

        public void SetImage(Sprite itemImage)
        {
            sprite.sprite = itemImage;
        }

        public void SetImageActive(bool active)
        {
            sprite.gameObject.SetActive(active);
        }

        public void SetActiveFrame(bool selected)
        {
            frame.SetActive(selected);
        }

        /// <summary>
        /// The badge shows only for positive amounts, but the text is always updated. For example,
        /// 0 hides it, while 3 shows "3".
        /// </summary>
        public void SetNeedAmountValue(int needAmountValue)
        {
            needAmount.SetActive(needAmountValue > 0);
            needAmountText.text = needAmountValue.ToString();
        }

        /// <summary>
        /// Grows the item rect evenly on all sides. With selectedMedicineOffsets 40, offsetMin
        /// becomes (-40, -40) and offsetMax (40, 40).
        /// </summary>
        public void SetSelectedOffset(bool isSelected)
        {
            float medOffset = isSelected ? selectedMedicineOffsets : deselectedMedicineOffsets;

            itemRect.offsetMin = new Vector2(-medOffset, -medOffset);
            itemRect.offsetMax = new Vector2(medOffset, medOffset);
        }

        /// <summary>
        /// Swaps the material instead of changing the sprite; SetNormalImage sets it back to null,
        /// which makes the Image use its default material.
        /// </summary>
        public void SetGrayscaledImage()
        {
            sprite.material = ResourcesHolder.Get().GrayscaleMaterial;
        }

        public void SetNormalImage()
        {
            sprite.material = null;
        }

        public void SetOnPointerDownAction(UnityEngine.Events.UnityAction action)
        {
            pointerDownUI.SetOnPointerDownAction(action);
        }

        public void SetOnDragAction(UnityEngine.Events.UnityAction action)
        {
            dragUI.SetOnDragAction(action);
        }

        /// <summary>
        /// Begin-drag and drag callbacks both go to dragUI, while pointer-down goes to
        /// pointerDownUI.
        /// </summary>
        public void SetOnBeginDragAction(UnityEngine.Events.UnityAction action)
        {
            dragUI.SetOnDragStartAction(action);
        }

        void AddOnDragHandler(IDragHandler handler)
        {
            onDragTrigger.AddHandlerToPassTo(handler);
        }

        void AddOnBeginDragHandler(IBeginDragHandler handler)
        {
            onBeginDragTrigger.AddHandlerToPassTo(handler);
        }

        void AddOnEndDragHandler(IEndDragHandler handler)
        {
            onEndDragTrigger.AddHandlerToPassTo(handler);
        }

        /// <summary>
        /// Registers the ScrollRect as the drag, begin-drag and end-drag receiver on the three
        /// triggers, so dragging a slot can also scroll the list.
        /// </summary>
        public void SetScrollHandlersToPassTo(ScrollRect scroll)
        {
            AddOnDragHandler(scroll);
            AddOnBeginDragHandler(scroll);
            AddOnEndDragHandler(scroll);
        }
    }
}

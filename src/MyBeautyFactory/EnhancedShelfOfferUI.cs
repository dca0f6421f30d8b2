/*
 * Displays one shelf offer. Each setter forwards a callback to its serialized drag, pointer-up or
 * pointer-down component, or writes the sprite or amount to its display. The view strategy calls
 * these setters to wire a card.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EnhancedShelfOfferUI : MonoBehaviour
    {
        [SerializeField] private DragUI dragUI;
        [SerializeField] private PointerUpUI pointerUpUI;
        [SerializeField] private PointerDownUI pointerDownUI;
        [SerializeField] private Image image;
        [SerializeField] private TextMeshProUGUI offerText;

        public void SetBeginDragAction(UnityAction action)
        {
            dragUI.SetOnDragStartAction(action);
        }

        public void SetDragAction(UnityAction action)
        {
            dragUI.SetOnDragAction(action);
        }

        public void SetPointerUpAction(UnityAction action)
        {
            pointerUpUI.SetOnPointerUpAction(action);
        }

        public void SetPointerDownAction(UnityAction action)
        {
            pointerDownUI.SetOnPointerDownAction(action);
        }

        public void SetOfferSprite(Sprite sprite)
        {
            image.sprite = sprite;
        }

        /// <summary>
        /// Shows the amount as a bare integer with no formatting; for example, 7 becomes "7".
        /// </summary>
        public void SetOfferText(int current)
        {
            offerText.SetText(current.ToString());
        }
    }
}

/*
 * Draws one medicine row: an icon, an amount text coloured by whether the requirement is met, and
 * a checkmark. Pointer up, down and drag-start handlers are passed on to small handler components.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using ScriptableObjectArchitecture;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceRequiredMedicineUI : MonoBehaviour 
    {
        [SerializeField] private GameObject checkmark;
        [SerializeField] public Image medicineIcon;
        [SerializeField] private TextMeshProUGUI amountText;

        [Header("Colors")]
        [SerializeField] private ColourReference notEnoughResourcesColour;
        [SerializeField] private ColourReference defaultColour;
        [Header("Pointer handlers")]
        [SerializeField] private PointerUpUI pointerUp;
        [SerializeField] private PointerDownUI pointerDown;
        [SerializeField] private DragUI drag;

        public void SetMedicineIcon(Sprite icon)
        {
            medicineIcon.sprite = icon;
        }

        public void SetMedicineAmount(int current, int required)
        {
            // Equal counts as enough; for example, 5 of 5 shows the checkmark.
            bool isCurrentAmountEnough = current >= required;
            checkmark.SetActive(isCurrentAmountEnough);
            // ToHtmlStringRGBA returns eight hex digits with no leading '#', so the colour tags
            // below add it.
            string currentAmountHtmlColor = ColorUtility.ToHtmlStringRGBA(isCurrentAmountEnough ? 
                defaultColour.Value : notEnoughResourcesColour.Value);
            // Builds rich text in which only the current count changes colour. For 3 of 5, the "3"
            // uses notEnoughResourcesColour, "/5" always uses defaultColour, and the checkmark is
            // hidden.
            amountText.text = $"<color=#{currentAmountHtmlColor}>{current}</color>" +
                              $"<color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{required}</color>";
        }

        public void SetOnPointerDownHandler(UnityAction action)
        {
            pointerDown.SetOnPointerDownAction(action);
        }

        public void SetOnPointerUpHandler(UnityAction action)
        {
            pointerUp.SetOnPointerUpAction(action);
        }

        public void SetOnPOinterDragHandler(UnityAction action)
        {
            drag.SetOnDragStartAction(action);
        }
    }
}

/*
 * Widget for one required cosmetic. It shows the cosmetic's icon and a current/required count, and
 * passes pointer presses to a callback.
 */
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MireTra
{
    public class ServiceHoverRequiredMedicineUI : MonoBehaviour
    {
        [SerializeField]
        private Image cosmeticIcon;

        [SerializeField]
        private TextMeshProUGUI cosmeticAmountText;

        [SerializeField]
        private ColourReference defaultAmountColour;

        [SerializeField]
        private ColourReference missingAmountColour;

        [SerializeField]
        private PointerDownUI pointerDownUI;

        public void SetCosmeticIcon(Sprite cosmeticSprite)
        {
            this.cosmeticIcon.sprite = cosmeticSprite;
        }
        public void SetCosmeticAmount(int currentAmount, int requiredAmount)
        {
            // Only the current count is coloured: the missing colour when it is below the
            // requirement, otherwise the default. For example, 2 of 5 renders as
            // "<color=#…>2</color>/5" in the missing colour, while 5 of 5 uses the default.
            // ToHtmlStringRGBA returns hex with no leading '#', so the format string adds it.
            string currentAmountColour = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? this.missingAmountColour.Value : this.defaultAmountColour.Value);
            this.cosmeticAmountText.text = string.Format("<color=#{0}>{1}</color>/{2}", currentAmountColour, currentAmount, requiredAmount);
        }
        public void SetOnPointerDown(UnityAction onPointerDown)
        {
            this.pointerDownUI.SetOnPointerDownAction(onPointerDown);
        }
    }
}

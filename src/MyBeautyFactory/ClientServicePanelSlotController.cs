/*
 * Shows one item slot of a client service panel: the item icon, a "current/required" counter and
 * touch handlers. SetSlot first clears both handlers, then hides the icon and counter and stops
 * for an empty slot; otherwise it fills the icon, the coloured counter and the handlers. The
 * GameObject must carry a TouchHandler, because every SetSlot call reaches it.
 */
using System.Text;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ClientServicePanelSlotController : MonoBehaviour
    {
        [SerializeField]
        private GameObject counter;

        [SerializeField]
        private TextMeshProUGUI counterText;

        [SerializeField]
        private ColourReference defaultFontColour;

        [SerializeField]
        public Image itemIcon;

        [SerializeField]
        private ColourReference missingItemsFontColour;

        private void SetCounterActive(bool setActive)
        {
            counter.SetActive(setActive);
        }

        private void SetItemIconActive(bool setActive)
        {
            itemIcon.gameObject.SetActive(setActive);
        }

        private void SetItemIcon(Sprite iconSprite)
        {
            itemIcon.sprite = iconSprite;
        }

        private void SetCounterText(int currentAmount, int requiredAmount)
        {
            // The current amount uses the missing-items colour only while it is below the required
            // amount, and the default colour otherwise.
            var colour = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? missingItemsFontColour.Value : defaultFontColour.Value);


            // Builds TextMeshPro rich text. For example, 2 of 5 gives
            // "<color=#missing>2</color><color=#default>/5</color>", and at 5 of 5 both parts use
            // the default colour; the slash and the required amount always use the default colour.
            var sb = new StringBuilder();
            sb.Append("<color=#");
            sb.Append(colour);
            sb.Append(">");
            sb.Append(currentAmount);
            sb.Append("</color><color=#");
            colour = ColorUtility.ToHtmlStringRGBA(defaultFontColour.Value);
            sb.Append(colour);
            sb.Append(">/");
            sb.Append(requiredAmount);
            sb.Append("</color>");

            // The text is built in every case but is assigned only when a label is wired.
            if (counterText != null)
            {
                counterText.text = sb.ToString();
            }
        }

        public void SetSlot(ClientServicePanelSlotData clientServicePanelSlotData)
        {
            // The handlers are cleared before the empty check, so an empty slot keeps no handlers
            // from the data it showed before.
            SetOnPointerUp(null);
            SetOnPointerDown(null);
            SetCounterActive(!clientServicePanelSlotData.isEmpty);
            SetItemIconActive(!clientServicePanelSlotData.isEmpty);

            if (clientServicePanelSlotData.isEmpty)
            {
                return;
            }

            SetItemIcon(clientServicePanelSlotData.itemSprite);
            SetCounterText(clientServicePanelSlotData.currentItemsCount, clientServicePanelSlotData.requiredItemsCount);
            SetOnPointerDown(clientServicePanelSlotData.onPointerDown);
            SetOnPointerUp(clientServicePanelSlotData.onPointerUp);
        }

        private void SetOnPointerDown(UnityAction action)
        {
            // Each call looks up the TouchHandler with GetComponent; a missing component makes
            // this throw.
            GetComponent<TouchHandler>().SetOnPointerDownHandler(action);
        }

        private void SetOnPointerUp(UnityAction action)
        {
            GetComponent<TouchHandler>().SetOnPointerUpHandler(action);
        }
    }
}

/*
 * Holds the popup's serialized widgets and exposes setters that write text, icon, progress and the
 * close action onto them; the view strategy drives these setters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceCounterPopupUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI headerTitle;
        [SerializeField] 
        private TextMeshProUGUI treatmentName;

        [SerializeField]
        private Image treatmentIcon;
        [SerializeField]
        private ProgressBarUI counter;

        [SerializeField]
        private TextMeshProUGUI numberOfRewards;

        [SerializeField]
        private ButtonUI closeButton;

        public void SetHeaderTitle(string title)
        {
            headerTitle.text = title;
        }

        public void SetTreatmentName(string name)
        {
            treatmentName.text = name;
        }

        public void SetTreatmentSprite(Sprite icon)
        {
            treatmentIcon.sprite = icon;
        }

        /// <summary>
        /// Hands current and max to the progress bar as an amount-type bar; onInit defaults to
        /// false and is forwarded unchanged.
        /// </summary>
        public void SetCounter(int currentAmount, int maxAmount, bool onInit = false)
        {
            counter.SetBar(currentAmount, maxAmount, ProgressBarUI.progressBarType.amount, 0, onInit);
        }
        
        public void SetNumberOfRewards(int number)
        {
            // Prefixes the count with x, so 3 shows as x3.
            numberOfRewards.text = "x" + number.ToString();
        }

        public void SetCloseButtonAction(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }
    }
}

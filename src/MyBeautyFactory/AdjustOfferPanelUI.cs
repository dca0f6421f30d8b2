/*
 * Shows the offer-adjusting panel: it pushes an item name and two stepper data blocks into their
 * child panels. It also exposes those panels and the advertise button so callers can wire them
 * directly, and it plays the increase or decrease sound when asked.
 */
using TMPro;
using UnityEngine;

namespace MyBeautyFactory
{
    public class AdjustOfferPanelUI : MonoBehaviour
    {
        [SerializeField]
        private AdjustItemAmountPanelUI adjustItemAmountPanel;

        [SerializeField]
        private AdjustItemAmountPanelUI adjustOfferPricePanel;

        [SerializeField]
        private EditOfferAdvertiseButtonUI advertiseButton;

        [SerializeField]
        private TextMeshProUGUI advertiseLabel;

        [SerializeField]
        private UISound decreaseAmountSoundController;

        [SerializeField]
        private UISound increaseAmountSoundController;

        [SerializeField]
        private TextMeshProUGUI itemName;


        /// <summary>
        /// Applies only the name and the two stepper blocks from panelData; each block goes to its
        /// own AdjustItemAmountPanelUI.
        /// </summary>
        public void SetAdjustOfferPanel(AdjustOfferPanelData panelData)
        {
            SetItemName(panelData.ItemName);
            adjustItemAmountPanel.SetAdjustItemAmountPanel(panelData.AdjustItemAmountPanelData);
            adjustOfferPricePanel.SetAdjustItemAmountPanel(panelData.AdjustOfferPricePanelData);
        }

        public void SetAdvertiseLabel(string advertiseText)
        {
            advertiseLabel.text = advertiseText;
        }

        public void SetItemName(string name)
        {
            itemName.text = name;
        }

        /// <summary>
        /// These getters return the serialized child references themselves, so changes made through
        /// them act on the live panel.
        /// </summary>
        public AdjustItemAmountPanelUI GetAdjustItemAmountPanel()
        {
            return adjustItemAmountPanel;
        }

        public AdjustItemAmountPanelUI GetAdjustOfferPricePanel()
        {
            return adjustOfferPricePanel;
        }

        public EditOfferAdvertiseButtonUI GetAdvertiseButton()
        {
            return advertiseButton;
        }

        /// <summary>
        /// Nothing in this class triggers the sounds; callers invoke these after changing an
        /// amount.
        /// </summary>
        public void PlayIncreaseAmountSound()
        {
            increaseAmountSoundController.Play();
        }

        public void PlayDecreaseAmountSound()
        {
            decreaseAmountSoundController.Play();
        }
    }
}

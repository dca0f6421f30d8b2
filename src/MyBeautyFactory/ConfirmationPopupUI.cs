/*
 * Shows the confirmation popup. Its title and info are I2 Localize components that take term keys
 * rather than literal text. It also wires the close button and exposes the offers scroll manager.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class ConfirmationPopupUI : MonoBehaviour
    {
        [SerializeField]
        private Localize info;
        [SerializeField]
        private Localize title;
        [SerializeField]
        private ButtonUI closeButton;

        [SerializeField]
        private EnhancedOffersScrollPanelManager offersPanel;

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        public void SetPopupTitle(string titleKey)
        {
            // SetTerm takes a localization term; I2 Localization looks up the text that appears.
            title.SetTerm(titleKey);
        }

        public void SetInfo(string infoKey)
        {
            info.SetTerm(infoKey);
        }

        public EnhancedOffersScrollPanelManager GetOffersScroll()
        {
            return offersPanel;
        }
    }
}

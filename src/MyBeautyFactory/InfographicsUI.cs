/*
 * Widgets of the infographics panel: title and description texts, a subtitle, one picture screen
 * per infographic type and a confirm button. SetScreen only switches one screen on, so a caller
 * must turn the others off first, as InfographicsViewStrategy does. Texts take localization terms
 * rather than literal text.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
    public class InfographicsUI : MonoBehaviour {
        [SerializeField]
        private I2.Loc.Localize titleText;

        [SerializeField]
        private I2.Loc.Localize descriptionText;

        [SerializeField]
        private GameObject subtitle;

        [SerializeField]
        private GameObject harvestScreen;

        [SerializeField]
        private GameObject producingScreen;

        [SerializeField]
        private GameObject universalScreen;

        [SerializeField]
        private GameObject treatingScreen;

        [SerializeField]
        private GameObject relaxHutScreen;

        [SerializeField]
        private GameObject voucherScreen;

        [SerializeField]
        private ButtonUI confirmButton;

        public void SetTitleTextActive(bool setActive) {
            titleText.gameObject.SetActive(setActive);
        }

        public void SetDescriptionTextActive(bool setActive) {
            descriptionText.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Defaults let a caller pass just a type; isActive false hides the subtitle whatever the
        /// type.
        /// </summary>
        public void SetSubtitleTextActive(InfographicType infographicType = InfographicType.Universal,
                                          bool isActive = true) {
            // Shown only for Voucher while isActive is true, for example Harvest with true gives
            // hidden and Voucher with true gives shown.
            subtitle.SetActive(isActive ? infographicType == InfographicType.Voucher : false);
        }

        public void SetHarvestScreenActive(bool setActive) {
            harvestScreen.SetActive(setActive);
        }

        public void SetProducingScreenActive(bool setActive) {
            producingScreen.SetActive(setActive);
        }

        public void SetUniversalScreenActive(bool setActive) {
            universalScreen.SetActive(setActive);
        }

        public void SetTreatingScreenActive(bool setActive) {
            treatingScreen.SetActive(setActive);
        }

        public void SetRelaxHutScreenActive(bool setActive) {
            relaxHutScreen.SetActive(setActive);
        }

        public void SetVoucherScreenActive(bool setActive) {
            voucherScreen.SetActive(setActive);
        }

        /// <summary>
        /// Never turns a screen off; a type with no case shows the harvest screen.
        /// </summary>
        public void SetScreen(InfographicType infographicType) {
            switch (infographicType) {
                case InfographicType.Harvest:
                    SetHarvestScreenActive(true);
                    break;
                case InfographicType.Production:
                    SetProducingScreenActive(true);
                    break;
                case InfographicType.Universal:
                    SetUniversalScreenActive(true);
                    break;
                case InfographicType.Treating:
                    SetTreatingScreenActive(true);
                    break;
                case InfographicType.RelaxHut:
                    SetRelaxHutScreenActive(true);
                    break;
                case InfographicType.Voucher:
                    SetVoucherScreenActive(true);
                    break;
                default:
                    SetHarvestScreenActive(true);
                    break;
            }
        }

        public void SetCloseButtonActive(bool setActive) {
            confirmButton.gameObject.SetActive(setActive);
        }

        public void SetTitleText(string key) {
            titleText.SetTerm(key);
        }

        public void SetDescriptionText(string key) {
            descriptionText.SetTerm(key);
        }

        /// <summary>
        /// The close action is bound to the confirm button.
        /// </summary>
        public void SetCloseButton(UnityAction onClick) {
            confirmButton.SetButton(onClick, null, null, null, true, false);
        }
    }
}

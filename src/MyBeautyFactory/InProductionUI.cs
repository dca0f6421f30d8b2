/*
 * MonoBehaviour wrapping the serialized parts of an in-production card. View strategies call its
 * setters to toggle elements, assign sprites, configure the speed-up button and drive the progress
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class InProductionUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject glow = null;
        [SerializeField]
        private GameObject glowParticles = null;

        [SerializeField]
        private GameObject EmptyText = null;
        [SerializeField]
        private Image serviceFacilityIcon = null;
        [SerializeField]
        private Image itemImage = null;
        [SerializeField]
        private ButtonUI2 speedUpButton = null;

        [SerializeField]
        private GameObject diamondBuy = null;
        [SerializeField]
        private GameObject freeBuy = null;

        [SerializeField]
        private ProgressBarUI progressBarUI = null;

        public void SetGlowActive(bool active)
        {
            glow.SetActive(active);
        }

        public void SetGlowParticlesActive(bool active)
        {
            glowParticles.SetActive(active);
        }

        public void SetEmptyActive(bool active)
        {
            EmptyText.SetActive(active);
        }

        /// <summary>
        /// Toggles the icon's GameObject, not just the Image component, so anything under it is
        /// hidden too.
        /// </summary>
        public void SetServiceFacilityIconActive(bool setActive)
        {
            serviceFacilityIcon.gameObject.SetActive(setActive);
        }

        public void SetItemImageActive(bool active)
        {
            itemImage.gameObject.SetActive(active);
        }
        public void SetSpeedUPButtonActive(bool setActive)
        {
            speedUpButton.SetButtonActive(setActive);
        }

        public void SetProgressBarActive(bool setActive)
        {
            progressBarUI.SetBarActive(setActive);
        }

        public void SetServiceFacilityIcon(Sprite image)
        {
            serviceFacilityIcon.sprite = image;
        }

        public void SetItemImage(Sprite image)
        {
            itemImage.sprite = image;
        }

        /// <summary>
        /// Hands the button data straight to ButtonUI2; visibility is set separately through
        /// SetSpeedUPButtonActive.
        /// </summary>
        public void SetSpeedUpButton(ButtonUI2Data speedUpButtonData)
        {
            speedUpButton.SetButton(speedUpButtonData);
        }

        /// <summary>
        /// Exactly one of the two buy visuals is active: isForFree true shows freeBuy and hides
        /// diamondBuy, and false does the reverse.
        /// </summary>
        public void SetFreeButton(bool isForFree)
        {
            if (isForFree)
            {
                diamondBuy.SetActive(false);
                freeBuy.SetActive(true);
            }
            else
            {
                diamondBuy.SetActive(true);
                freeBuy.SetActive(false);
            }
        }

        /// <summary>
        /// Always uses the shortTime bar type and forwards onInit unchanged. Strategies pass true
        /// when drawing the card, while InProductionController.SetInProductionTime leaves it false.
        /// </summary>
        public void SetProgressBar(int productionTimePassed, int productionTime, bool onInit=false)
        {
            progressBarUI.SetBar(productionTimePassed, productionTime, ProgressBarUI.progressBarType.shortTime, onInit: onInit);
        }

        /// <summary>
        /// Returned so callers can work with the button directly; InProductionController reaches it
        /// through its own GetSpeedUpButton.
        /// </summary>
        public ButtonUI2 GetSpeedUpButton()
        {
            return speedUpButton;
        }
    }
}

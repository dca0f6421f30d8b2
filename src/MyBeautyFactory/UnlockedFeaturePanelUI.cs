/*
 * Card widget for one unlocked feature. It holds image, text and panel references for every card
 * kind and offers sprite, text and visibility setters that the strategies call after ClearPanel
 * has hidden everything. Touch callbacks go to a TouchHandler on the same GameObject.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class UnlockedFeaturePanelUI : MonoBehaviour
    {
        [SerializeField] private Image buildingImage, giftIcon, giftImage;

        [SerializeField] private TextMeshProUGUI giftItemAmount;

        [SerializeField] private GameObject giftPanel;

        [SerializeField] private Image medicineImage;

        [SerializeField] private Image storyChapterBackground;
        [SerializeField] private TextMeshProUGUI storyChapterText;
        [SerializeField] private Image storyCharacterImage, unlockedFeatureIcon;

        [SerializeField] private GameObject  newFeatureBadge;
        public void SetGiftItemAmount(int amount)
        {
            // Adds a "+" prefix, so 5 shows as "+5".
            giftItemAmount.text = "+" + amount;
        }

        public void SetGiftIcon(Sprite image)
        {
            giftIcon.sprite = image;
            // Unlike the other sprite setters, this one also hides its image when given null.
            giftIcon.gameObject.SetActive(image != null);
        }

        public void SetGiftPanelActive(bool setActive)
        {
            giftPanel.SetActive(setActive);
        }

        public void SetUnlockedFeatureIcon(Sprite image)
        {
            // Sets only the sprite; visibility is toggled separately.
            unlockedFeatureIcon.sprite = image;
        }

        public void SetunlockedFeatureIconActive(bool setActive)
        {
            unlockedFeatureIcon.gameObject.SetActive(setActive);
        }

        public void SetFeatureBadgeNewIconActive(bool setActive)
        {
            newFeatureBadge.SetActive(setActive);
        }

        public void SetMedicineImage(Sprite icon)
        {
            medicineImage.sprite = icon;
        }

        public void SetMedicineIconActive(bool setActive)
        {
            medicineImage.gameObject.SetActive(setActive);
        }

        public void SetGiftImage(Sprite icon)
        {
            giftImage.sprite = icon;
        }
        public void SetGiftImageActive(bool setActive)
        {
            giftImage.gameObject.SetActive(setActive);
        }
        public void SetBuildingIcon(Sprite icon)
        {
            buildingImage.sprite = icon;
        }

        public void SetBuildingIconActive(bool setActive)
        {
            buildingImage.gameObject.SetActive(setActive);
        }

        public void SetStoryChapterText(string text)
        {
            storyChapterText.text = text;
        }
        public void SetStoryChapterTextActive(bool setActive)
        {
            storyChapterText.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Toggles the background's visibility only; no sprite is passed.
        /// </summary>
        public void SetStoryChapterBackgroundImage(bool setActive)
        {
            storyChapterBackground.gameObject.SetActive(setActive);
        }
        public void SetStoryCharacterIcon(Sprite icon)
        {
            storyCharacterImage.sprite = icon;

        }

        public void SetStoryCharacterIconActive(bool setActive)
        {
            storyCharacterImage.gameObject.SetActive(setActive);
        }
        public void SetOnPointerDown(UnityAction action)
        {
            // Needs a TouchHandler on the same GameObject. Each call looks it up again.
            this.GetComponent<TouchHandler>().SetOnPointerDownHandler(action);
        }

        public void SetOnPointerUp(UnityAction action)
        {
            this.GetComponent<TouchHandler>().SetOnPointerUpHandler(action);
        }

        public void ClearTouchHandlers()
        {
            // Called by ClearPanel so that a reused card keeps no callbacks from earlier data.
            this.GetComponent<TouchHandler>().ClearHanlders();
        }
    }
}

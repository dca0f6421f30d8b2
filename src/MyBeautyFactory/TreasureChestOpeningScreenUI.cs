/*
 * Acts as a passive view of the treasure chest popup: each method sets one text, sprite or
 * visibility flag, and the class holds no state of its own. TreasureChestScreenViewStrategy calls
 * these methods in a fixed order to build each screen state. The chest animation is reached only
 * through the referenced TreasureChestController. Setting a sprite does not change its visibility;
 * that is left to the separate Set...Active methods, except in SetAmount.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class TreasureChestOpeningScreenUI : MonoBehaviour
    {
        [SerializeField] private GameObject glowObject;
        [SerializeField] private GameObject amountWrapper;
        [SerializeField] private ButtonUI screenButton;

        [SerializeField] private TextMeshProUGUI boxName;
        [SerializeField] private TextMeshProUGUI giftName;
        [SerializeField] private Localize openingInfoText;

        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private TreasureChestController treasure;

        [SerializeField] private Image giftIcon;
        [SerializeField] private Image giftSmallIcon;

        public void SetActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetGlowObjectActive(bool setActive)
        {
            glowObject.SetActive(setActive);
        }

        public void SetAmountWrapperActive(bool setActive)
        {
            amountWrapper.SetActive(setActive);
        }

        public void SetGiftNameActive(bool setActive)
        {
            giftName.gameObject.SetActive(setActive);
        }

        public void SetAmountTextActive(bool setActive)
        {
            amountText.gameObject.SetActive(setActive);
        }

        public void SetGiftIconActive(bool setActive)
        {
            giftIcon.gameObject.SetActive(setActive);
        }

        public void SetGiftSmallIconActive(bool setActive)
        {
            giftSmallIcon.gameObject.SetActive(setActive);
        }

        public void SetLootboxActive(bool setActive)
        {
            treasure.gameObject.SetActive(setActive);
        }

        public void SetScreenButton(UnityAction onClick)
        {
            // Only the action is passed, so the ButtonUI defaults apply: no label or icons, and
            // the button stays active and reusable across clicks.
            screenButton.SetButton(onClick);
        }

        public void SetBoxName(string nameKey)
        {
            // The text is shown as given, not looked up as a term, and is upper-cased with the
            // current culture.
            boxName.text = nameKey;
            boxName.text = boxName.text.ToUpper();
        }

        public void SetGiftNameText(string nameText)
        {
            giftName.text = nameText;
        }

        public void SetOpeningInfoText(string infoKey)
        {
            // Unlike the other texts, this value is a localization term that Localize resolves.
            openingInfoText.SetTerm(infoKey);
        }

        public void SetAmount(int amount, Sprite giftSmallIconSprite)
        {
            // For example, an amount of 3 shows x3. The amount text is always turned on, while the
            // small icon shows only when a sprite is given.
            amountText.text = string.Format("x{0}", amount);
            SetAmountTextActive(true);
            giftSmallIcon.sprite = giftSmallIconSprite;
            SetGiftSmallIconActive(giftSmallIconSprite != null);
        }

        public void SetGiftIcon(Sprite giftIconSprite)
        {
            giftIcon.sprite = giftIconSprite;
        }

        public void SetLootbox(UnityAction onAnimationFinished)
        {
            treasure.SetTreasureChestAnimation(onAnimationFinished);
        }

        public void StartLootBoxAnimation()
        {
            treasure.StartTreasureChestAnimation();
        }
    }
}

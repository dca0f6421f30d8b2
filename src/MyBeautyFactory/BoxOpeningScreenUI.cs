/*
 * Holds references to the elements of the box opening screen and exposes small setters for the
 * view strategies. It has four box presenters: loot box, story box, concierge box and premium box.
 * A strategy enables one of them and passes callbacks through the matching Set method; the screen
 * button's action later calls a Start method to play it. The gift icon, gift name and amount, with
 * an optional small icon, serve the one-reward-per-tap view.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;


namespace MyBeautyFactory
{
    public class BoxOpeningScreenUI : MonoBehaviour
    {
        [SerializeField] private GameObject glowObject;
        [SerializeField] private GameObject amountWrapper;
        [SerializeField] private ButtonUI screenButton;
        [SerializeField] private TextMeshProUGUI boxName;
        [SerializeField] private TextMeshProUGUI giftName;
        /// <summary>
        /// A localization component: SetOpeningInfoText gives it a term to look up, while boxName
        /// and giftName take their text as given.
        /// </summary>
        [SerializeField] private I2.Loc.Localize openingInfoText;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private LootboxController lootbox;
        [SerializeField] private StoryBoxController storybox;
        [SerializeField] private ConciergeBoxController conciergebox;
        [SerializeField] private PremiumBoxController premiumBox;
        [SerializeField] private Image giftIcon;
        [SerializeField] private Image giftSmallIcon;

        /// <summary>
        /// Toggles the whole screen object, unlike the setters below, which toggle single elements.
        /// </summary>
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
            lootbox.gameObject.SetActive(setActive);
        }

        public void SetStoryBoxActive(bool setActive)
        {
            storybox.gameObject.SetActive(setActive);
        }

        public void SetConciergeBoxActive(bool setActive)
        {
            conciergebox.gameObject.SetActive(setActive);
        }

        public void SetPremiumBoxActive(bool setActive)
        {
            premiumBox.gameObject.SetActive(setActive);
        }

        public void SetScreenButton(UnityAction onClick)
        {
            screenButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetBoxName(string nameKey)
        {
            // Writes the string straight into the label without any localization lookup.
            boxName.text = nameKey;
        }

        public void SetGiftNameText(string nameText)
        {
            giftName.text = nameText;
        }

        public void SetOpeningInfoTextActive(bool setActive)
        {
            openingInfoText.gameObject.SetActive(setActive);
        }

        public void SetOpeningInfoText(string infoKey)
        {
            openingInfoText.SetTerm(infoKey);
        }

        public void SetAmount(int amount, Sprite giftSmallIconSprite)
        {
            // Example: an amount of 5 shows "x5". The amount text is always turned on, and the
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

        public void SetLootbox(LootboxGfxData gfxData, UnityAction onAnimationFinished)
        {
            // The loot box presenter gets the graphics data and runs onAnimationFinished when its
            // animation ends.
            lootbox.SetLootboxGfx(gfxData, onAnimationFinished);
        }

        public void SetStoryBox(UnityAction onAnimationFinished)
        {
            storybox.SetStoryBoxAnim(onAnimationFinished);
        }

        public void SetPremiumBox(UnityAction onAnimationFinished, UnityAction onBoxAppearedAction)
        {
            // The premium presenter gets both the finish callback and the callback for when the
            // box appears.
            premiumBox.SetStoryBoxAnim(onAnimationFinished, onBoxAppearedAction);
        }

        public void SetConciergeBox(LootboxGfxData gfxData, UnityAction onAnimationFinished, UnityAction onBoxAppearedAction)
        {
            // The concierge presenter uses the graphics data for its front sprite and registers
            // both callbacks.
            conciergebox.SetConciergeBoxAnim(gfxData, onAnimationFinished, onBoxAppearedAction);
        }

        public void StartLootBoxAnimation()
        {
            lootbox.StartLootBoxAnimation();
        }

        public void StartStoryBoxAnimation()
        {
            storybox.StartStoryboxAnimation();
        }
        
        public void StartPremiumBoxAnimation()
        {
            premiumBox.StartStoryboxAnimation();
        }

        public void StartConciergeBoxAnimation()
        {
            conciergebox.StartConciergeBoxAnimation();
        }

        public void SetTreatmentStars(Sprite[] treatmentIcons)
        {
            // The treatment icons go to the premium box presenter, the only element that shows
            // them.
            premiumBox.SetStarTreatmentIcons(treatmentIcons);
        }

        public Image GetGiftIcon()
        {
            return giftIcon;
        }
    }
}

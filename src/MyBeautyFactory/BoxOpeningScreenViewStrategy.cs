/*
 * Strategies that lay out the box opening screen from a BoxOpeningScreenData. Each SetView first
 * calls ClearScreen to hide the glow, amount wrapper, gift icon and all four box presenters, then
 * turns on only what its mode needs. The chest strategy picks the premium, story or loot box
 * presenter, the concierge strategy shows the concierge box, and the gift strategy shows a single
 * reward with its amount. BoxOpeningScreenInitializer chooses the strategy and fills the data.
 */
namespace MyBeautyFactory
{
    public abstract class BoxOpeningScreenViewStrategy
    {
        public abstract void SetView(BoxOpeningScreenData boxOpeningScreenData, BoxOpeningScreenUI boxOpeningScreenUI);

        /// <summary>
        /// Leaves the gift name, amount text, small icon and opening info text as they are; callers
        /// set those themselves where needed.
        /// </summary>
        public void ClearScreen(BoxOpeningScreenUI boxOpeningScreenUI)
        {
            boxOpeningScreenUI.SetGlowObjectActive(false);
            boxOpeningScreenUI.SetAmountWrapperActive(false);
            boxOpeningScreenUI.SetGiftIconActive(false);
            boxOpeningScreenUI.SetLootboxActive(false);
            boxOpeningScreenUI.SetStoryBoxActive(false);
            boxOpeningScreenUI.SetPremiumBoxActive(false);
            boxOpeningScreenUI.SetConciergeBoxActive(false);
        }
    }

    public class ChestBoxOpeningScreenViewStrategy: BoxOpeningScreenViewStrategy
    {
        public override void SetView(BoxOpeningScreenData boxOpeningScreenData, BoxOpeningScreenUI boxOpeningScreenUI)
        {
            ClearScreen(boxOpeningScreenUI);
            boxOpeningScreenUI.SetBoxName(boxOpeningScreenData.boxNameKey);
            boxOpeningScreenUI.SetOpeningInfoText(boxOpeningScreenData.openingInfoKey);

            // isPremiumBox is checked before lootboxGfxData because premium boxes also carry null
            // graphics data. With the order swapped, they would be shown as story boxes.
            if (boxOpeningScreenData.isPremiumBox)
            {
                boxOpeningScreenUI.SetPremiumBox(boxOpeningScreenData.onOpenBoxAnimationFinished, boxOpeningScreenData.onBoxAppearedAction);
                boxOpeningScreenUI.SetTreatmentStars(boxOpeningScreenData.treatmentIcons);
                boxOpeningScreenUI.SetPremiumBoxActive(true);
                boxOpeningScreenUI.SetOpeningInfoTextActive(false);
            }
            else if (boxOpeningScreenData.lootboxGfxData == null)
            {
                boxOpeningScreenUI.SetStoryBox(boxOpeningScreenData.onOpenBoxAnimationFinished);
                boxOpeningScreenUI.SetStoryBoxActive(true);
                boxOpeningScreenUI.SetOpeningInfoTextActive(true);
            }
            else
            {
                // Plain loot boxes show their graphics and hide the opening info text.
                boxOpeningScreenUI.SetLootbox(boxOpeningScreenData.lootboxGfxData, boxOpeningScreenData.onOpenBoxAnimationFinished);
                boxOpeningScreenUI.SetLootboxActive(true);
                boxOpeningScreenUI.SetOpeningInfoTextActive(false);
            }

            // The tap action is set after the box presenter is ready.
            boxOpeningScreenUI.SetScreenButton(boxOpeningScreenData.onScreenButtonClicked);
        }
    }

    public class ConciergeBoxOpeningScreenViewStrategy : BoxOpeningScreenViewStrategy
    {
        /// <summary>
        /// Does not call SetScreenButton, so onScreenButtonClicked is not wired here; the concierge
        /// animation is started through onBoxAppearedAction.
        /// </summary>
        public override void SetView(BoxOpeningScreenData boxOpeningScreenData, BoxOpeningScreenUI boxOpeningScreenUI)
        {
            ClearScreen(boxOpeningScreenUI);
            boxOpeningScreenUI.SetBoxName(boxOpeningScreenData.boxNameKey);
            boxOpeningScreenUI.SetOpeningInfoText(boxOpeningScreenData.openingInfoKey);
            boxOpeningScreenUI.SetConciergeBox(boxOpeningScreenData.lootboxGfxData, boxOpeningScreenData.onOpenBoxAnimationFinished, boxOpeningScreenData.onBoxAppearedAction);
            boxOpeningScreenUI.SetConciergeBoxActive(true);
            boxOpeningScreenUI.SetOpeningInfoTextActive(false);
        }
    }

    public class GiftBoxOpeningScreenViewStrategy : BoxOpeningScreenViewStrategy
    {
        public override void SetView(BoxOpeningScreenData boxOpeningScreenData, BoxOpeningScreenUI boxOpeningScreenUI)
        {
            // Fills the gift name, icon and amount, then turns on the glow, amount wrapper, gift
            // icon and info text. A null giftSmallIconSprite keeps the small icon hidden through
            // SetAmount.
            ClearScreen(boxOpeningScreenUI);
            boxOpeningScreenUI.SetBoxName(boxOpeningScreenData.boxNameKey);
            boxOpeningScreenUI.SetOpeningInfoText(boxOpeningScreenData.openingInfoKey);
            boxOpeningScreenUI.SetGiftNameText(boxOpeningScreenData.giftNameKey);
            boxOpeningScreenUI.SetGiftIcon(boxOpeningScreenData.giftIconSprite);
            boxOpeningScreenUI.SetAmount(boxOpeningScreenData.giftAmount, boxOpeningScreenData.giftSmallIconSprite);
            boxOpeningScreenUI.SetScreenButton(boxOpeningScreenData.onScreenButtonClicked);
            boxOpeningScreenUI.SetGlowObjectActive(true);
            boxOpeningScreenUI.SetAmountWrapperActive(true);
            boxOpeningScreenUI.SetGiftIconActive(true);
            boxOpeningScreenUI.SetOpeningInfoTextActive(true);
        }
    }
}

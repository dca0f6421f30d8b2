/*
 * Applies a TreasureChestScreenData to the popup view. It resets the view first so nothing from an
 * earlier state, such as a visible gift icon, remains.
 */
namespace MyBeautyFactory
{
    public class TreasureChestScreenViewStrategy
    {
        public void SetView(TreasureChestScreenData treasureScreenData, TreasureChestOpeningScreenUI treasureChestOpeningScreenUI)
        {
            ClearScreen(treasureChestOpeningScreenUI);

            treasureChestOpeningScreenUI.SetBoxName(treasureScreenData.boxNameKey);
            treasureChestOpeningScreenUI.SetOpeningInfoText(treasureScreenData.openingInfoKey);
            treasureChestOpeningScreenUI.SetGiftNameText(treasureScreenData.giftNameKey);
            treasureChestOpeningScreenUI.SetGiftIcon(treasureScreenData.giftIconSprite);
            // Called even when there is no gift, so a state with giftAmount left at 0 shows x0 in
            // the amount wrapper, which is switched on below.
            treasureChestOpeningScreenUI.SetAmount(treasureScreenData.giftAmount, treasureScreenData.giftSmallIconSprite);
            treasureChestOpeningScreenUI.SetLootbox(treasureScreenData.onOpenBoxAnimationFinished);
            treasureChestOpeningScreenUI.SetScreenButton(treasureScreenData.onScreenButtonClicked);

            treasureChestOpeningScreenUI.SetAmountWrapperActive(true);

            // The gift icon is only ever turned on here; when the flag is false, the icon stays
            // hidden from ClearScreen.
            if (treasureScreenData.isGiftShowed)
            {
                treasureChestOpeningScreenUI.SetGiftIconActive(true);
            }
            
            treasureChestOpeningScreenUI.SetLootboxActive(true);

        }

        public void ClearScreen(TreasureChestOpeningScreenUI treasureChestScreenUI)
        {
            // Clearing hides the amount wrapper and the gift icon but leaves the chest visible.
            treasureChestScreenUI.SetAmountWrapperActive(false);
            treasureChestScreenUI.SetGiftIconActive(false);
            treasureChestScreenUI.SetLootboxActive(true);
        }
    }
}

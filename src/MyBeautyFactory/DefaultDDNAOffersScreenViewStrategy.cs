/*
 * Fills the offers screen without a timer. ClearScreen hides the timer and nothing here turns it
 * back on. Close, arrow callbacks and pagination come from the data, and each arrow is shown only
 * when its callback is not null.
 */
namespace MyBeautyFactory
{
    public class DefaultDDNAOffersScreenViewStrategy : DDNAOffersScreenViewStrategy
    {
        public override void SetView(DDNAOffersScreenData screenData,
                                     DDNAOffersScreenUI screenUI)
        {
            ClearScreen(screenUI);

            screenUI.SetCloseButton(screenData.onCloseButtonClick);
            screenUI.SetPreviousOfferButton(screenData.onPreviousOfferButtonClick);
            screenUI.SetNextOfferButton(screenData.onNextOfferButtonClick);
            screenUI.SetPaginationIndicator(screenData.currentPageId,
                                            screenData.totalPagesCount);

            screenUI.SetPreviousOfferButtonActive(screenData.onPreviousOfferButtonClick != null);
            screenUI.SetNextOfferButtonActive(screenData.onNextOfferButtonClick != null);
        }
    }
}

/*
 * Fills the offers screen with a visible timer. It clears the screen, sets the timer from
 * timeLeft, wires the close and arrow buttons and the pagination, then turns the timer on and
 * shows each arrow only when its callback is not null. DDNAOffersScreenInitializer uses this
 * strategy for every page it builds.
 */
namespace MyBeautyFactory
{
    public class TimedDDNAOffersScreenViewStrategy : DDNAOffersScreenViewStrategy
    {
        public override void SetView(DDNAOffersScreenData screenData,
                                     DDNAOffersScreenUI screenUI)
        {
            ClearScreen(screenUI);

            screenUI.SetTimer(screenData.timeLeft);
            screenUI.SetCloseButton(screenData.onCloseButtonClick);
            screenUI.SetPreviousOfferButton(screenData.onPreviousOfferButtonClick);
            screenUI.SetNextOfferButton(screenData.onNextOfferButtonClick);
            screenUI.SetPaginationIndicator(screenData.currentPageId,
                                            screenData.totalPagesCount);

            screenUI.SetTimerActive(true);
            screenUI.SetPreviousOfferButtonActive(screenData.onPreviousOfferButtonClick != null);
            screenUI.SetNextOfferButtonActive(screenData.onNextOfferButtonClick != null);
        }
    }
}

/*
 * Base for offers screen strategies. ClearScreen hides the timer, so only strategies that need it
 * turn it back on.
 */
namespace MyBeautyFactory
{
    public abstract class DDNAOffersScreenViewStrategy
    {
        public abstract void SetView(DDNAOffersScreenData screenData,
                                     DDNAOffersScreenUI screenUI);

        protected void ClearScreen(DDNAOffersScreenUI screenUI)
        {
            screenUI.SetTimerActive(false);
        }
    }
}

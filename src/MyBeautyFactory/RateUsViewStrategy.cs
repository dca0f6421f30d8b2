/*
 * Copies every field of the rate-us data onto the popup: both buttons with their labels, then the
 * body and the title.
 */
namespace MyBeautyFactory
{
    public class RateUsViewStrategy
    {
        public void SetView(RateUsData data, RateUsUI rateUsUI)
        {
            rateUsUI.SetBtnYes(data.onBtnYes, data.textBtnYes);
            rateUsUI.SetBtnLater(data.onBtnLater, data.textBtnLater);
            rateUsUI.SetTextBody(data.textBody);
            rateUsUI.SetTextTitle(data.textTitle);
        }
    }
}

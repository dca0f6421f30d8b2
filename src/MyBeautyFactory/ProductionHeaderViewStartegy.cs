/*
 * Applies header data to the header UI. Each navigation button is shown only when its callback is
 * non-null, so a null onPrevClick hides the previous button.
 */
namespace MyBeautyFactory
{
    public class ProductionHeaderViewStartegy
    {
        public void SetView(ProductionHeaderData data, ProductionHeaderUI headerUI)
        {
            headerUI.SetHeaderName(data.name);
            headerUI.SetNextButton(data.onNextClick);
            headerUI.SetPrevButton(data.onPrevClick);
            headerUI.SetNextButtonActive(data.onNextClick != null);
            headerUI.SetPrevButtonActive(data.onPrevClick != null);
        }
    }
}

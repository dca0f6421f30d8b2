/*
 * Copies the data's titles, icon, counter values, reward count and close callback onto the popup
 * UI through its setters; the counter call leaves onInit false.
 */
namespace MyBeautyFactory
{
    public class ServiceCounterPopupViewStrategy
    {
        public void SetView(ServiceCounterPopupData data, ServiceCounterPopupUI panel)
        {
            panel.SetHeaderTitle(data.headerTitle);

            panel.SetTreatmentName(data.treatmentName);
            panel.SetTreatmentSprite(data.treatmentSprite);
            panel.SetCounter(data.counterCurrentValue, data.counterMaxValue);

            panel.SetNumberOfRewards(data.numberOfRewards);

            panel.SetCloseButtonAction(data.onCloseButtonClick);
        }
    }
}

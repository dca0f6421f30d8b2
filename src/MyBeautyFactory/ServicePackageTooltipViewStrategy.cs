/*
 * The only tooltip view: it copies the title and info terms and the two counts from the data into
 * the tooltip. Every SetView call writes all three fields, so no clearing step is needed.
 */
namespace MyBeautyFactory
{
    public class ServicePackageTooltipViewStrategy
    {
        public void SetView(ServicePackageTooltipData servicePackageTooltipData, ServicePackageTooltipUI servicePackageTooltipUI)
        {
            servicePackageTooltipUI.SetTitleText(servicePackageTooltipData.titleKey);
            servicePackageTooltipUI.SetInfoText(servicePackageTooltipData.infoKey);
            servicePackageTooltipUI.SetCounterText(servicePackageTooltipData.currentCount, servicePackageTooltipData.requiredCount);
        }

    }
}

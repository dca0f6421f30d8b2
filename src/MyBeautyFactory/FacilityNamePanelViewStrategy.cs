/*
 * Fills a facility name panel with its name term and icon; the next and previous callbacks in the
 * data are not wired here.
 */
namespace MyBeautyFactory
{
    public class FacilityNamePanelViewStrategy
    {
        public void SetView(FacilityNamePanelData facilityNamePanelData, FacilityNamePanelUI facilityNamePanelUI)
        {
            facilityNamePanelUI.SetFacilityName(facilityNamePanelData.facilityNameTerm);
            facilityNamePanelUI.SetFacilityIcon(facilityNamePanelData.facilityIconSprite);
        }
    }
}

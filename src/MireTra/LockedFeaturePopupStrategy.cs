/*
 * Base for the popup strategies. ClearView hides the description, income, relax, miniature and
 * resource blocks, so each SetView starts from the same state.
 */
namespace MireTra
{
    public abstract class LockedFeaturePopupStrategy
    {
        public abstract void SetView(LockedFeaturePopupData data, LockedFeaturePopup popup);

        protected void ClearView(LockedFeaturePopup popup)
        {
            popup.SetDescriptionActive(false);
            popup.SetIncomeDescriptionActive(false);
            popup.SetBuildingMiniatureActive(false);
            popup.SetRelaxDescriptionActive(false);
            popup.SetResourcePanelActive(false);
        }
    }
}

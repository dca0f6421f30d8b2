/*
 * Renders a tier offer card from its data. SetView calls ClearView, then copies the background,
 * icon, click action, amount, and badge state and count onto the panel. The frame and the select
 * animations are not touched here.
 */
namespace MyBeautyFactory
{
    public class EnhancedConciergeTierOfferViewStrategy
    {
        #region Public Methods
        public void SetView(EnhancedConciergeTierOfferData data, EnhancedConciergeTierOfferUI panel)
        {
            ClearView(panel);
            panel.SetBgImage(data.BgOfferSprite);
            panel.SetOfferIcon(data.OfferIcon);
            panel.SetOfferButtonAction(data.OfferActionClick);
            panel.SetOfferAmount(data.OfferAmount);
            panel.SetBadgeState(data.IsBadgeActive);
            panel.SetBadgeAmount(data.BadgeAmount);
        }
        public void ClearView(EnhancedConciergeTierOfferUI panel)
        {

        }
        #endregion
    }
}

/*
 * Scroll list pairing EnhancedOfferData with EnhancedOfferPanelUI cards; its behavior comes
 * entirely from the base class.
 */
using MyBeautyFactory;
namespace MireTra
{
	public class EnhancedOffersScrollPanelManager : AbstractScrollUIManager<EnhancedOfferData, EnhancedOfferPanelUI> { }
}

/*
 * Copies each RenovatePopupData field onto a RenovatePopupUI through its matching setter, passing
 * the cost together with the renovate action.
 */
namespace MireTra
{
	public class RenovatePopupViewStrategy
	{
		public void SetView(RenovatePopupData data, RenovatePopupUI renovateUI)
		{
			renovateUI.SetCloseButton(data.onClose);
			renovateUI.SetRenovateButton(data.onRenovateButton, data.amountNeeded);
			renovateUI.SetCurrencySprite(data.currencyIcon);
			renovateUI.SetSubtitle(data.subtitleText);
			renovateUI.SetAreaSprite(data.spriteArea);
		}
	}
}

/*
 * Copies a CreateOfferScreenData into a CreateOfferScreenUI: the back and sale callbacks, both
 * storage toggles with their on states, the amount bar, the storage icon and the capacity label
 * term. It then makes the bar and the label visible.
 */
namespace MyBeautyFactory
{
	public class CreateOfferScreenViewStrategy
	{
		public void SetView(CreateOfferScreenData createOfferScreenData, CreateOfferScreenUI createOfferScreenUI)
		{
			ClearScreen(createOfferScreenUI);

			createOfferScreenUI.SetBackButton(createOfferScreenData.onButtonBack);
			createOfferScreenUI.SetStorage0Toggle(createOfferScreenData.onStorage0Toggle, createOfferScreenData.isStorage0ToggleOn);
			createOfferScreenUI.SetStorage1Toggle(createOfferScreenData.onStorage1Toggle, createOfferScreenData.isStorage1ToggleOn);
			createOfferScreenUI.SetPutOnSaleButton(createOfferScreenData.onPutOnSaleButton);
			// true marks this as the initial fill of the bar.
			createOfferScreenUI.SetAmountBar(createOfferScreenData.currentItemAmount, createOfferScreenData.maxItemAmount, true);
			createOfferScreenUI.SetStorageIcon(createOfferScreenData.storageIconSprite);

			createOfferScreenUI.SetCapacityLabel(createOfferScreenData.isPlantStorage);
			createOfferScreenUI.SetAmountBarActive(true);
			createOfferScreenUI.SetCapacityLabelActive(true);
		}

		/// <summary>
		/// The body is empty, so SetView writes every field over whatever the screen showed before.
		/// </summary>
		protected void ClearScreen(CreateOfferScreenUI createOfferScreenUI)
		{
		}
	}
}

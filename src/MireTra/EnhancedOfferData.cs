/*
 * Plain data for one offer card in the enhanced shop, read by its view strategy; the string fields
 * default to empty, and the currency icon and discount flags default to true.
 */
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
	public class EnhancedOfferData
	{
		public MedicineRef medicine;

		public int enhancedTier;

		public bool isGrayscale;

		public Sprite offerIcon;

		public UnityAction onClick;

		public EnhancedOfferPanelViewStrategy viewStrategy;

		public UnityAction onPointerDown;

		public UnityAction onPointerUp;

		public ToolTipData toolTipData;

		public string triggerName;

		public string offerAmount = string.Empty;

		public string offerName = string.Empty;

		public string price = string.Empty;

		public bool setCurrencyIcon = true;

		public bool showDiscount = true;
	}
}

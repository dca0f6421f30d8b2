/*
 * Holds what is needed to draw one market offer panel, including the viewStrategy that decides
 * which fields are shown. Text fields start as string.Empty and setCurrencyIcon as true, so any
 * field left unset stays empty instead of null.
 */
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory {
	public class MarketOfferData {
		public ButtonUI2Data buttonData;

		public bool isGrayscale;

		public PlayerAvatarData buyerAvatarData;

		public PlayerAvatarData sellerAvatarData;

		public Sprite offerIcon;

		public OfferTag offerTag;

		public bool buttonActive;

		public MarketOfferPanelViewStrategy viewStrategy;

		public string buyerName = string.Empty;

		public string offerAmount = string.Empty;

		public string offerName = string.Empty;

		public string price = string.Empty;

		public string sellerName = string.Empty;

		public bool setCurrencyIcon = true;
	}
}

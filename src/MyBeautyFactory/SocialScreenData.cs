/*
 * Carries the callbacks, button data and counters that a SocialScreenViewStrategy uses to
 * configure the social screen. Each strategy reads only the fields it needs.
 */
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory {
	
	public class SocialScreenData {
		public SocialScreenViewStrategy viewStrategy;

		public UnityAction closeButtonAction;
		public UnityAction bottomButtonAction;
		/// <summary>
		/// When null, the mailbox view keeps the open-gifts button hidden.
		/// </summary>
		public ButtonUI2Data openGiftsButtonData;
		public UnityAction connectFbButtonAction;
		public Sprite emptyListIcon;
		public TogglableButtonData friendsButtonData;
		public TogglableButtonData mailboxButtonData;
		public int giftsSent;
		public int maxGiftsToSend;
		public bool isBottomButtonBadgeactive;
	}
}

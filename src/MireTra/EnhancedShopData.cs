/*
 * Settings for the shop screen, handed to its view strategy. The properties are aliases over the
 * public fields, so writing either name changes the same value: currencyAmount reads and writes
 * diamontsAmount, and the two pointer properties map to the voucher tooltip down and up actions.
 */
using UnityEngine.Events;
using MyBeautyFactory;


namespace MireTra
{
    public class EnhancedShopData
    {
        public EnhancedShopBaseViewStrategy viewStrategy;

        public string screenTitle = string.Empty;

        public string diamontsAmount = string.Empty;

        public string ticketsAmount = string.Empty;

        public UnityAction onExitButton;

		public UnityAction onBackButton;
		
		public UnityAction onConciergerButton;
		
		public UnityAction touchVouchersToolTipHandlerDownAction;
		
		public UnityAction touchVouchersToolTipHandlerUp;

		public string ScreenTitle { get { return screenTitle; } set { screenTitle = value; } }

		public string currencyAmount { get { return diamontsAmount; } set { diamontsAmount = value; } }

		public UnityAction OnButtonExit { get { return onExitButton; } set { onExitButton = value; } }

		public UnityAction onInfoPointerDownAction { get { return touchVouchersToolTipHandlerDownAction; } set { touchVouchersToolTipHandlerDownAction = value; } }

		public UnityAction onInfoPointerUpAction { get { return touchVouchersToolTipHandlerUp; } set { touchVouchersToolTipHandlerUp = value; } }
    }
}

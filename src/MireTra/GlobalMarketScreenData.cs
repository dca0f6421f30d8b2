/*
 * Holds the values the global market screen is drawn from: title text, refresh price text, the
 * exit, refresh and friends-toggle callbacks, the two top tab button data objects and a
 * visiting-mode flag. GlobalMarketScreenViewStrategy casts an IMarketScreenData to this type and
 * reads these values in SetView, so they should all be assigned before the screen is drawn.
 * MarketScreenController picks that strategy by this exact runtime type.
 */
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class GlobalMarketScreenData: IMarketScreenData
    {
        private bool isFriendsOffersToggleOn = false;
        /// <summary>
        /// Public field read by GlobalMarketScreenViewStrategy: true swaps the main action button
        /// to the buy-goods term, and false keeps the sell-item term.
        /// </summary>
        public bool isInVisitingMode;
        private string screenTitle = string.Empty;
        /// <summary>
        /// Shown as given beside the refresh button, so it must already be formatted text; the
        /// diamond sprite next to it is added by the strategy, not stored here.
        /// </summary>
        private string refreshPrice = string.Empty;
        private UnityEngine.Events.UnityAction onButtonExit;

        private TogglableButtonData playerMarketButtonData;
        private TogglableButtonData globalMarketButtonData;

        private UnityEngine.Events.UnityAction onRefreshOffersButton;
        private UnityEngine.Events.UnityAction<bool> onFriendsOffersToggleValueChange;

        public bool IsFriendsOffersToggleOn
        {
            get { return isFriendsOffersToggleOn; }
            set { isFriendsOffersToggleOn = value; } 
        }
        
        public string ScreenTitle
        {
            get { return screenTitle; }
            set { screenTitle = value; }
        }
        
        public string RefreshPrice
        {
            get { return refreshPrice; }
            set { refreshPrice = value; }
        }

        public UnityEngine.Events.UnityAction OnButtonExit
        {
            get { return onButtonExit; }
            set { onButtonExit = value; }
        }
        
        public TogglableButtonData PlayerMarketButtonData
        {
            get { return playerMarketButtonData; }
            set { playerMarketButtonData = value; }
        }
        
        public TogglableButtonData GlobalMarketButtonData
        {
            get { return globalMarketButtonData; }
            set { globalMarketButtonData = value; }
        }

        public UnityEngine.Events.UnityAction OnRefreshOffersButton
        {
            get { return onRefreshOffersButton; }
            set { onRefreshOffersButton = value; }
        }

        public UnityAction<bool> OnFriendsOffersToggleValueChange
        {
            get { return onFriendsOffersToggleValueChange; }
            set { onFriendsOffersToggleValueChange = value; }
        }
    }
}

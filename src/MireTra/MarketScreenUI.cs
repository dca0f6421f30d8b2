/*
 * Wraps the market screen's inspector-wired widgets behind setters and getters used by the view
 * strategies and MarketScreenController. Strategies set the title, the localized action button
 * term, the close, refresh and tab buttons and the friends toggle, and switch optional widgets on
 * or off. The controller fetches the offers scroll, currency panels and timer label so they can be
 * filled elsewhere. The only internal state is the two tab button positions captured in Awake,
 * which SetGlobalMarketButtonActive uses to recentre the player tab.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

namespace MireTra
{
    public class MarketScreenUI : MonoBehaviour
    {
        [SerializeField] private GameObject friendsOffersLabel;
        [SerializeField] private GameObject newOffersInLabel;
        [SerializeField] private TextMeshProUGUI screenTitle;
        [SerializeField] private Localize buttonTextLocalize;
        /// <summary>
        /// Term keys chosen in the inspector through the I2 terms popup; SetBuyGoodsButtonText and
        /// SetSellItemButtonText pass one of them to buttonTextLocalize.
        /// </summary>
        [TermsPopup, SerializeField] private string buyGoodsTerm;
        [TermsPopup, SerializeField] private string sellGoodsTerm;

        [SerializeField] private ButtonUI refreshOffersButton;
        [SerializeField] public ButtonUI closeButton;
        [SerializeField] private TogglableButtonUI playerMarketButton;
        [SerializeField] public TogglableButtonUI globalMarketButton;
        [SerializeField] private ToggleUI friendsOffersToggle;
        [SerializeField] private CurrencyPanelUI softCurrencyPanel;
        [SerializeField] private CurrencyPanelUI hardCurrencyPanel;
        [SerializeField] private MarketOffersScrollPanelManager marketOffersScroll;
        [SerializeField] private TextMeshProUGUI newOffersTimer;

        private ToggleGroup topButtonstoggleGroup;
        
        /// <summary>
        /// Start at zero and are replaced in Awake. SetGlobalMarketButtonActive depends on Awake
        /// having run first; otherwise it positions the player tab from zero vectors.
        /// </summary>
        private Vector3 localMarketButtonLocalPosition = new Vector3(0, 0, 0);
        private Vector3 globalMarketButtonLocalPosition = new Vector3(0, 0, 0);

        private void Awake()
        {
            this.localMarketButtonLocalPosition = this.playerMarketButton.transform.localPosition;
            this.globalMarketButtonLocalPosition = this.globalMarketButton.transform.localPosition;
        }

        public void SetMarketScreenActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetFriendsOffersLabelactive(bool setActive)
        {
            friendsOffersLabel.SetActive(setActive);
        }

        public void SetRefreshOffersButtonActive(bool setActive)
        {
            refreshOffersButton.SetButtonActive(setActive);
        }

        public void SetFriendsOffersToggleActive(bool setActive)
        {
            friendsOffersToggle.SetToggleActive(setActive);
        }

        /// <summary>
        /// Switches the new-offers caption and the timer text together, so one never shows without
        /// the other.
        /// </summary>
        public void SetNewOffersTimerActive(bool setActive)
        {
            newOffersInLabel.SetActive(setActive);
            newOffersTimer.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Sets text only; visibility comes from SetNewOffersTimerActive.
        /// </summary>
        public void SetNewOffersTimer(string timerText)
        {
            newOffersTimer.text = timerText;
        }

        public void SetTitle(string title)
        {
            screenTitle.text = title;
        }

        public void SetBuyGoodsButtonText()
        {
            buttonTextLocalize.SetTerm(buyGoodsTerm);
        }

        public void SetSellItemButtonText()
        {
            buttonTextLocalize.SetTerm(sellGoodsTerm);
        }

        public void SetRefreshOffersButton(UnityAction onClick, string price, Sprite currencyIcon)
        {
            refreshOffersButton.SetButton(onClick, price, currencyIcon);
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        public void SetPlayerMarketButton(TogglableButtonData buttonData)
        {
            playerMarketButton.SetButton(buttonData);
        }
        
        public void SetGlobalMarketButton(TogglableButtonData buttonData)
        {
            globalMarketButton.SetButton(buttonData);
        }

        public void SetFriendsOffersToggle(UnityAction<bool> onValueChange, bool isOn)
        {
            friendsOffersToggle.SetToggle(onValueChange, isOn);
        }
        
        public MarketOffersScrollPanelManager GetMarketOffersScroll()
        {
            return marketOffersScroll;
        }

        public CurrencyPanelUI GetSoftCurrencyPanel()
        {
            return softCurrencyPanel;
        }
        
        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            return hardCurrencyPanel;
        }
        
        public TextMeshProUGUI GetNewOffersTimer()
        {
            return newOffersTimer;
        }
        
        /// <summary>
        /// When the global tab is hidden, the player tab moves to the midpoint of both saved
        /// positions; for example, saved x values -150 and 150 put it at x = 0. Showing the global
        /// tab again restores x = -150.
        /// </summary>
        public void SetGlobalMarketButtonActive(bool isActive)
        {
            this.globalMarketButton.SetButtonActive(isActive);
            this.playerMarketButton.transform.localPosition = isActive
                ? this.localMarketButtonLocalPosition
                : (this.localMarketButtonLocalPosition + this.globalMarketButtonLocalPosition) / 2;
        }
    }
}

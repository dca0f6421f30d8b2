/*
 * Drives the market screen view holder. When the view is created it activates the object and draws
 * the held data through a strategy chosen from a dictionary keyed by the data's exact runtime
 * type. The other public methods hand out parts of the MarketScreenUI returned by GetPopupUI, such
 * as the offers scroll, currency panels and timer label, or set the refresh button. When no UI is
 * available they log an error and return null or nothing.
 */
using System.Collections.Generic;
using SmartUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class MarketScreenController: IItemViewHolder<IMarketScreenData, MarketScreenUI>
    {
        /// <summary>
        /// Lookup is by exact type, not inheritance, so a subclass of LocalMarketScreenData finds
        /// no strategy. The strategies have no fields, so one instance of each serves every draw of
        /// this controller.
        /// </summary>
        private IDictionary<System.Type, MarketScreenViewStrategy> strategies = new Dictionary<System.Type, MarketScreenViewStrategy>
        {
            { typeof(LocalMarketScreenData), new LocalMarketScreenViewStrategy() },
            { typeof(VisitedMarketScreenData), new VisitedMarketScreenViewStrategy() },
            { typeof(GlobalMarketScreenData), new GlobalMarketScreenViewStrategy() },
        };

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            // data is inherited rather than declared here and must be set before the view is
            // created, because SetCardData calls GetType on it and a null value throws.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Virtual so a subclass can change how data is drawn. With no UI or an unmapped type, it
        /// logs an error and leaves the screen as it was.
        /// </summary>
        protected virtual void SetCardData(IMarketScreenData marketScreenData)
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }
            // Тип данных так же определяет какой View его отрисует
            if (strategies.TryGetValue(marketScreenData.GetType(), out MarketScreenViewStrategy strategy))
            {
                strategy.SetView(marketScreenData, marketScreenUI);
            }
            else
            {
                Debug.LogError("View strategy not found");
            }
        }

        public MarketOffersScrollPanelManager GetMarketOffersScroll()
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return marketScreenUI.GetMarketOffersScroll();
        }

        public CurrencyPanelUI GetSoftCurrencyPanel()
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return marketScreenUI.GetSoftCurrencyPanel();
        }

        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return marketScreenUI.GetHardCurrencyPanel();
        }
        
        public TextMeshProUGUI GetNewOffersTimer()
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return marketScreenUI.GetNewOffersTimer();
        }
        
        public void SetRefreshButton(UnityAction onClick, string price, Sprite currencyIcon)
        {
            MarketScreenUI marketScreenUI = GetPopupUI();
            if (marketScreenUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }
            marketScreenUI.SetRefreshOffersButton(onClick, price, currencyIcon);
        }
    }
}

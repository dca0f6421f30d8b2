/*
 * Item holder for the shop screen: on creation it activates the object and hands its data to the
 * data's view strategy, and it gives access to the offers list and the diamond label. Each method
 * fetches the EnhancedShopUI through GetPopupUI, and when none is found it logs an error and
 * stops, returning null for the list.
 */
using UnityEngine;

namespace MireTra
{
    public class EnhancedShopController : SmartUI.IItemViewHolder<EnhancedShopData, EnhancedShopUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(EnhancedShopData enhancedShopData)
        {
            EnhancedShopUI enhancedFreeShopPanelUI = GetPopupUI();
            if (enhancedFreeShopPanelUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            enhancedShopData.viewStrategy.SetView(enhancedShopData, enhancedFreeShopPanelUI);
        }

        public EnhancedOffersScrollPanelManager GetOffersPanel()
        {
            EnhancedShopUI enhancedShopUI = GetPopupUI();
            if (enhancedShopUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return enhancedShopUI.GetOffersScroll();
        }

        public void SetCurrencyAmount(string amount)
        {
            EnhancedShopUI enhancedShopUI = GetPopupUI();
            if (enhancedShopUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            // Only the diamond label is refreshed; the ticket amount is left as it was.
            enhancedShopUI.SetDiamontsAmount(amount);
        }
    }
}

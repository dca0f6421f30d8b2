/*
 * View holder for the HUD panel that picks a view strategy by the exact runtime type of its data,
 * home or visiting, and applies it to HUDPanelUI.
 */
using System;
using System.Collections.Generic;
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
   public class HUDPanelController : IItemViewHolder<IHUDPanelData, HUDPanelUI>
   {
      /// <summary>
      /// Lookup uses GetType, so only exact types match; a subclass of either data type would log
      /// "View strategy not found".
      /// </summary>
      IDictionary<Type, HUDPanelViewStrategy> strategies = new Dictionary<Type, HUDPanelViewStrategy>()
        {
            {typeof(HomeHUDPanelData),new HomeHUDPanelViewStrategy() },
            {typeof(VisitingHUDPanelData), new VisitingHUDPanelViewStrategy() }
        };

      public override void OnViewCreate()
      {
         gameObject.SetActive(true);
         SetCardData(data);
      }

      public override void OnViewDestroy()
      {
         gameObject.SetActive(false);
      }

      protected virtual void SetCardData(IHUDPanelData HUDPanelData)
      {
         var panel = GetPopupUI();
         // A missing UI logs an error and skips the strategy lookup.
         if(panel == null)
         {
            Debug.LogError("ui is null");
            return;
         }
         HUDPanelViewStrategy strategy;
         if(strategies.TryGetValue(HUDPanelData.GetType(), out strategy))
         {
            strategy.SetView(HUDPanelData, panel);
         }
         else
         {
            Debug.LogError("View strategy not found");
         }
      }

	  /// <summary>
	  /// Returns the visited player's panel from the UI, or null after logging if the UI is
	  /// missing.
	  /// </summary>
	  public VisitingPanelUI GetMarketOffersScroll()
	  {
         var popupUI = GetPopupUI();
         if (popupUI == null)
         {
            Debug.LogError("ui is null");
            return null;
         }
         return popupUI.GetVisitedPlayerPanel();
      }
   }
}

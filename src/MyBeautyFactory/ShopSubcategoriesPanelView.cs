/*
 * Stateless helper that applies panel data to the subcategory UI by index.
 */
using TMPro;
using UnityEngine.Events;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ShopSubcategoriesPanelView
    {
        public void SetView(ShopSubcategoriesPanelData panelData, ShopSubcategoriesPanelUI panelUI)
        {
            // Each entry sets its button first, then its badge. Entries beyond the UI's button
            // count are dropped by its range check, and buttons without an entry keep their
            // previous state.
            for (int i = 0; i < panelData.buttonsData.Length; i++)
            {
                panelUI.SetSubcategoryButton(i, panelData.buttonsData[i]);
                SetButtonBadgeActive(i, panelData.buttonsData[i].isBadgeActive, panelUI);
            }
        }

        public void SetButtonBadgeActive(int buttonID, bool setActive,
            ShopSubcategoriesPanelUI panelUI)
        {
            panelUI.SetButtonBadgeActive(buttonID, setActive);
        }
    }
}

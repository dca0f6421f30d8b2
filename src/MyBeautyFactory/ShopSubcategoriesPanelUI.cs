/*
 * Sets up a fixed array of subcategory toggle buttons by index, all sharing one ToggleGroup, and
 * switches their badges. Calls made with a missing array or an index outside it are silently
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using MireTra;

namespace MyBeautyFactory
{
    public class ShopSubcategoriesPanelUI : MonoBehaviour
    {
        [SerializeField]
        private TogglableButtonUI[] subcategoryButtons;

        [SerializeField]
        private ToggleGroup toggleGroup;

        public void SetSubcategoryButton(int buttonID, TogglableButtonData buttonData)
        {
            if (!ButtonExists(buttonID))
                return;

            subcategoryButtons[buttonID].SetButton(buttonData, toggleGroup);
        }

        public void SetButtonBadgeActive(int buttonID, bool setAcive)
        {
            if (!ButtonExists(buttonID))
                return;

            subcategoryButtons[buttonID].SetBadgeActive(setAcive);
        }

        /// <summary>
        /// Valid ids run from 0 to Length-1. With three buttons, ids 0, 1 and 2 pass; 3 fails
        /// because 3 &gt; 2, and -1 fails the sign check.
        /// </summary>
        private bool ButtonExists(int buttonID)
        {
            if (subcategoryButtons == null)
                return false;

            if (buttonID < 0)
                return false;

            if (buttonID > subcategoryButtons.Length - 1)
                return false;

            return true;
        }
    }
}

/*
 * Fills one resource slot. It first blanks the amount and hides the icon, so a reused slot keeps
 * nothing from earlier data.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureItemStrategy
    {
        public void SetView(LockedFeatureResourceData data, LockedFeatureResourceUI popup)
        {
            ClearScreen(popup);
            popup.SetAmount(data.ItemAmount);
            popup.SetImage(data.ItemImage);
        }

        private void ClearScreen(LockedFeatureResourceUI popup)
        {
            popup.SetAmount(string.Empty);
            popup.SetImage(null);
        }
    }
}

/*
 * Describes one slot in the resource scroll: the amount text, the icon, and the strategy that
 * draws them. Separator slots use text with no icon.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureResourceData
    {
        public LockedFeatureItemStrategy viewStrategy;
        
        public string ItemAmount = string.Empty;
        public Sprite ItemImage;
        
        public LockedFeatureResourceData(LockedFeatureItemStrategy viewStrategy, string itemAmount, Sprite itemImage)
        {
            this.viewStrategy = viewStrategy;
            ItemAmount = itemAmount;
            ItemImage = itemImage;
        }
    }
}

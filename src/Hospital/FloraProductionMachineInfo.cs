using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Info of a plantation plot: what grows on it, the item that clears a spent plot, its kind,
    /// and the growth sprites from seed to harvest.
    /// </summary>
    public class FloraProductionMachineInfo : ShopRoomInfo
    {
        public MedicineRef producedFlora;
        public MedicineRef cultivationItem;
        public FloraType floraType;
        public Sprite harvestSprite;

        /// <summary>
        /// Growth sprites, first for a new seed and last for a plant ready to harvest.
        /// </summary>
        public List<Sprite> levels = new List<Sprite>();

        /// <summary>
        /// The spent plot.
        /// </summary>
        public Sprite emptySprite;

        /// <summary>
        /// Maps growth in 0..1 onto the list: with 5 sprites 0.5 gives the third and 1.0 the last.
        /// Values outside 0..1 clamp to the ends.
        /// </summary>
        public Sprite GetSprite(float percent)
        {
            if (levels == null || levels.Count < 1)
            {
                return null;
            }
            int index = (int)(Mathf.Clamp01(percent) * (levels.Count - 1));
            return levels[Mathf.Clamp(index, 0, levels.Count - 1)];
        }

        public Sprite GetSpriteEmpty()
        {
            return emptySprite;
        }
    }
}

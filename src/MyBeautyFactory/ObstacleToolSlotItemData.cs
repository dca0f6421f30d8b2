/*
 * Holds what one tool slot shows: owned and required counts, the icon, and the strategy that draws
 * them.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ObstacleToolSlotItemData
    {
        public int currentToolAmount;
        public int requiredToolAmount;
        public Sprite toolIconSprite;
        public ObstacleToolSlotItemViewStrategy viewStrategy;
    }
}

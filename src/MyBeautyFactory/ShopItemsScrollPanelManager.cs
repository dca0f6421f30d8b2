/*
 * Scroll manager for shop item panels. It also exposes its inspector-assigned ScrollRect and
 * ScrollPositionSetter, which ShopScreenController reaches through GetItemsScroll.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ShopItemsScrollPanelManager : AbstractScrollUIManager<ShopItemData, ShopItemPanelUI>
    {
        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private ScrollPositionSetter scrollPositionSetter;

        public ScrollRect GetScrollRect()
        {
            return scrollRect;
        }

        public ScrollPositionSetter GetScrollPositionSetter()
        {
            return scrollPositionSetter;
        }
    }
}

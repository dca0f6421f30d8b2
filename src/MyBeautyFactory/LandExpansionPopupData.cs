/*
 * Button handlers and price for the land expansion popup.
 */
using UnityEngine.Events;

namespace MyBeautyFactory {
    public class LandExpansionPopupData {
        public UnityAction onButtonExpand;
        public UnityAction onButtonClose;
        public int price;
    }
}

/*
 * Holds the values and click callbacks that the initializer fills and a view strategy reads. A
 * null arrow callback makes the strategy hide that arrow button.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class DDNAOffersScreenData
    {
        public DDNAOffersScreenViewStrategy viewStrategy;

        public int timeLeft;

        public int currentPageId;

        public int totalPagesCount;

        public UnityAction onCloseButtonClick;

        public UnityAction onPreviousOfferButtonClick;

        public UnityAction onNextOfferButtonClick;
    }
}

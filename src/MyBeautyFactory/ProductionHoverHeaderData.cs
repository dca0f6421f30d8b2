/*
 * Inputs for the hover header: its strategy, the title localization term, the navigation and tips
 * callbacks, and the page position for the pagination indicator.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionHoverHeaderData
    {
        public ProductionHoverHeaderViewStrategy viewStrategy;

        public string titleTerm;
        
        public UnityAction previousProductionButtonAction;
        public UnityAction nextProductionButtonAction;
    
        public int currentPageId;
        public int totalPagesCount;

        public UnityAction tipsButtonAction;
    }
}

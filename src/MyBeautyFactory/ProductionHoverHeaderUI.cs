/*
 * A hover header view with a localized title, previous and next production buttons, a pagination
 * indicator and a tips button. The title is set by term, so the Localize component resolves the
 * text. Page values pass straight through to the indicator.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionHoverHeaderUI : MonoBehaviour
    {
        [SerializeField] private Localize titleLoc;
        [SerializeField] private ButtonUI previousProductionButton;
        [SerializeField] private ButtonUI nextProductionButton;
        [SerializeField] private PaginationIndicatorController paginationIndicator;

        [Header("Tip button")]
        [SerializeField] private ButtonUI tipsButton;
        
        public void SetTitleLoc(string term)
        {
            titleLoc.SetTerm(term);
        }

        public void SetPreviousProductionButton(UnityAction onClick)
        {
            previousProductionButton.SetButton(onClick);
        }

        public void SetNextProductionButton(UnityAction onClick)
        {
            nextProductionButton.SetButton(onClick);
        }

        public void SetPaginationIndicator(int currentPageId, int totalPagesCount)
        {
            paginationIndicator.SetPaginationIndicator(currentPageId, totalPagesCount);
        }

        public void SetTipsButton(UnityAction onClick)
        {
            tipsButton.SetButton(onClick);
            // The tips button hides when no action is given. The navigation buttons, by contrast,
            // keep whatever active state they already had.
            tipsButton.SetButtonActive(onClick != null);
        }
        
    }
}

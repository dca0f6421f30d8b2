using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    /// <summary>
    /// View of the timed offers carousel: the close and arrow buttons, the page dots and the
    /// countdown of the shown offer.
    /// </summary>
    public class DDNAOffersScreenUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private ButtonUI previousOfferButton;
        [SerializeField] private ButtonUI nextOfferButton;
        [SerializeField] private PaginationIndicatorController paginationIndicator;
        [SerializeField] private TextMeshProUGUI timer;

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        public void SetPreviousOfferButton(UnityAction onClick)
        {
            previousOfferButton.SetButton(onClick);
        }

        public void SetNextOfferButton(UnityAction onClick)
        {
            nextOfferButton.SetButton(onClick);
        }

        public void SetPreviousOfferButtonActive(bool setActive)
        {
            previousOfferButton.SetButtonActive(setActive);
        }

        public void SetNextOfferButtonActive(bool setActive)
        {
            nextOfferButton.SetButtonActive(setActive);
        }

        /// <summary>
        /// currentPageId counts from 0.
        /// </summary>
        public void SetPaginationIndicator(int currentPageId, int totalPagesCount)
        {
            paginationIndicator.SetPaginationIndicator(currentPageId, totalPagesCount);
        }

        public void SetTimerActive(bool setActive)
        {
            timer.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Shows the seconds left in the short time format.
        /// </summary>
        public void SetTimer(int timeLeft)
        {
            timer.SetText(UIController.GetFormattedShortTime(timeLeft));
        }

        public TextMeshProUGUI GetTimer()
        {
            return timer;
        }
    }
}

/*
 * Holds the unknown-customer panel's serialized widgets. Its setters pass the wait times, the
 * speed-up button data and the info action on to those widgets, and its getters return the
 * progress bar, the hard-currency panel and the cost text.
 */
using TMPro;

namespace MireTra
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class UnknownCustomerPanelUI : UnityEngine.MonoBehaviour
    {
        [SerializeField] ProgressBarUI waitingProgressBar;
        [SerializeField] ButtonUI2 speedupButton;
        [SerializeField] PointerDownUI infoButton;
        [SerializeField] CurrencyPanelUI hardCurrencyPanel;
        [SerializeField] TextMeshProUGUI speedupSpawnCostText;

        
        public void SetWaitingProgressBar(int currentTime, int totalTime)
        {
            // currentTime and totalTime go straight to the bar, which is drawn with the shortTime
            // style.
            waitingProgressBar.SetBar(currentTime, totalTime, ProgressBarUI.progressBarType.shortTime, 0, false);
        }

        public void SetSpeedupButton(ButtonUI2Data buttonData)
        {
            speedupButton.SetButton(buttonData);
        }

        public void SetInfoButton(UnityAction action)
        {
            // The info action fires on pointer down rather than on a click.
            infoButton.SetOnPointerDownAction(action);
        }


        public ProgressBarUI GetWaitingProgressBar()
        {
            return waitingProgressBar;
        }

        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            return hardCurrencyPanel;
        }

        public TextMeshProUGUI GetSpeedupSpawnCostText()
        {
            return speedupSpawnCostText;
        }
    }
}

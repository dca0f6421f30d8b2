using TMPro;
using UnityEngine;

namespace SimpleUI
{
    /// <summary>
    /// Progress part of a hover: a bar of elapsed against total (shown as the time left when
    /// convertToTime is set) and the diamond price of finishing at once.
    /// </summary>
    public class ProgressPanelHover : MonoBehaviour
    {
        [SerializeField] private ProgressBarUI progressBar = null;
        [SerializeField] private TextMeshProUGUI speedUpCostText = null;

        /// <summary>
        /// True labels the bar with the time left; false with value/max.
        /// </summary>
        public bool convertToTime;

        private float maxValue = 1f;

        public void SetMaxValue(float value)
        {
            maxValue = value;
            if (progressBar != null)
            {
                progressBar.SetMaxValue(Mathf.CeilToInt(value));
            }
        }

        public void SetProgressbarEnabled(bool setEnabled)
        {
            if (progressBar != null)
            {
                progressBar.SetBarActive(setEnabled);
            }
        }

        /// <summary>
        /// progressID names the caller's bar on the shared ProgressBarUI: 0 asks for a new one,
        /// and the ID in use is written back for the next call.
        /// </summary>
        public void SetValue(float value, ref int progressID)
        {
            if (progressBar == null)
            {
                return;
            }

            ProgressBarUI.progressBarType type = convertToTime ? ProgressBarUI.progressBarType.time : ProgressBarUI.progressBarType.amount;
            progressID = progressBar.SetBar(Mathf.FloorToInt(value), Mathf.CeilToInt(maxValue), type, progressID);
        }

        public void SetSpeedUpCostText(float timeLeft, float totalTime)
        {
            if (speedUpCostText != null)
            {
                speedUpCostText.text = DiamondCostCalculator.GetCostForBuilding(timeLeft, totalTime).ToString();
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    /// <summary>
    /// A plain progress bar: the fill shows the value against the maximum, from empty to full.
    /// </summary>
    public class ProgressBarController : MonoBehaviour
    {
        [SerializeField] private Image fillImage = null;

        private float maxValue = 1f;
        private float value;

        public void SetMaxValue(float maxValue)
        {
            this.maxValue = maxValue;
            Refresh();
        }

        public void SetValue(float value)
        {
            this.value = value;
            Refresh();
        }

        private void Refresh()
        {
            if (fillImage != null)
            {
                fillImage.fillAmount = maxValue > 0f ? Mathf.Clamp01(value / maxValue) : 0f;
            }
        }
    }
}

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    /// <summary>
    /// The loading popup: a label and a bar that fills from one percentage to another over a
    /// given time while a load runs.
    /// </summary>
    public class LoadingPopUpController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private Image progressFill;
        [SerializeField] private TextMeshProUGUI percentText;

        private float fromPercent;
        private float toPercent;
        private float duration;
        private float elapsed;
        private bool running;

        /// <summary>
        /// Starts the bar at from percent and moves it to to percent in seconds; a zero time jumps
        /// straight to the end.
        /// </summary>
        public void Open(float from, float to, float seconds, string text)
        {
            fromPercent = Mathf.Clamp(from, 0f, 100f);
            toPercent = Mathf.Clamp(to, 0f, 100f);
            duration = Mathf.Max(0f, seconds);
            elapsed = 0f;
            running = true;
            if (label != null)
            {
                label.text = text;
            }
            gameObject.SetActive(true);
            SetProgress(duration > 0f ? fromPercent : toPercent);
            if (duration <= 0f)
            {
                running = false;
            }
        }

        private void Update()
        {
            if (!running)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / duration);
            SetProgress(Mathf.Lerp(fromPercent, toPercent, t));
            if (t >= 1f)
            {
                running = false;
            }
        }

        private void SetProgress(float percent)
        {
            if (progressFill != null)
            {
                progressFill.fillAmount = percent / 100f;
            }
            if (percentText != null)
            {
                percentText.text = Mathf.RoundToInt(percent) + "%";
            }
        }
    }
}

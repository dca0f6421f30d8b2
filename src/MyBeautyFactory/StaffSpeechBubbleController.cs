/*
 * Shows staff speech text in a bubble whose alpha is driven by an AlphaAnimation, either instantly
 * or by fading out the old text, swapping it and fading back in. Each time the bubble is enabled
 * it starts closed. Long texts bring the bubble's LayoutElement into layout with fixed heights,
 * while shorter texts leave it out.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class StaffSpeechBubbleController : MonoBehaviour
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI bubbleLabel;
        [SerializeField]
        private AlphaAnimation alphaAnimation;

        private LayoutElement _layoutElement;
        /// <summary>
        /// Looked up on first access and cached afterwards.
        /// </summary>
        public LayoutElement LayoutElement => _layoutElement ??= GetComponent<LayoutElement>();

        private void OnEnable()
        {
            alphaAnimation.SetalphaClosed();
        }

        public void SetSpeechBubbleActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetSpeechBubbleInstant(string bubbleLabelText)
        {
            alphaAnimation.SetAlphaOpen();
            bubbleLabel.text = bubbleLabelText;
            SetLayoutElement(bubbleLabelText.Length);
        }

        public void SetSpeechBubbleAnimated(string bubbleLabelText)
        {
            // When the animation object is inactive in the hierarchy, the text is not changed at
            // all.
            if(alphaAnimation.gameObject.activeInHierarchy)
                ShowStaffBubble(bubbleLabelText);
        }


        private void ShowStaffBubble(string textToSet)
        {
            // The new text is set only in the closing animation's callback, after the old text has
            // faded out. Alpha is then snapped closed before the opening fade starts.
            alphaAnimation.ShowClosingAlphaAnimation(() =>
            {
                alphaAnimation.SetalphaClosed();
                SetStaffBubleTextAnimated(textToSet);
            });
        }

        private void SetStaffBubleTextAnimated(string textToSet)
        {
            bubbleLabel.text = textToSet;
            alphaAnimation.ShowOpeningAlphaAnimation(null);
            SetLayoutElement(textToSet.Length);
        }

        private void SetLayoutElement(int lenght)
        {
            // Over 300 characters (for example 301), the element joins layout with a minimum
            // height of 220 and a preferred height of 375. At 300 or fewer, only ignoreLayout is
            // set and the heights keep their last values.
            if (lenght > 300)
            {
                LayoutElement.minHeight = 220f;
                LayoutElement.preferredHeight = 375f;
                LayoutElement.ignoreLayout = false;
            }
            else
            {
                LayoutElement.ignoreLayout = true;
            }
        }
    }
}

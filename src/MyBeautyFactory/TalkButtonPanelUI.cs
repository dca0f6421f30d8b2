/*
 * View for one talk button that picks a base or negative background sprite. Each time it is
 * enabled it plays an appear sequence: it starts transparent, waits until the end of the frame,
 * shrinks to zero scale, waits showDelay seconds, then fades in and scales up to one along a
 * configured curve.
 */
using System.Collections;
using I2.Loc;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    
    public class TalkButtonPanelUI : MonoBehaviour
    {
        [SerializeField]
        private Image buttonBg;

        [SerializeField] 
        private Sprite baseButtonBgSprite;

        [SerializeField] 
        private Sprite negativeButtonBgSprite;

        [SerializeField]
        private ButtonUI2 talkButtonUI;

        [SerializeField] 
        private AlphaAnimation alphaAnimator;

        [SerializeField]
        private UIScaleAnimation2 scaleAnimator;

        [SerializeField]
        private AnimationCurveReference scaleAnimationCurve;

        private float showDelay;

        private void OnEnable()
        {
            ShowOpeningAnimation();
        }

        public void SetButtonActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetTalkButton(ButtonUI2Data data)
        {
            talkButtonUI.SetButton(data);
        }

        public void SetButtonBg(bool isNegative)
        {
            buttonBg.sprite = isNegative ? negativeButtonBgSprite : baseButtonBgSprite;
        }

        /// <summary>
        /// Read only when the object is next enabled, so changing it while the button is already
        /// showing has no effect until the button is re-enabled.
        /// </summary>
        public void SetShowDelay(float showDelayToSet)
        {
            showDelay = showDelayToSet;
        }

        private void ShowOpeningAnimation()
        {
            StartCoroutine(OpeningAnimationCoroutine(showDelay));
        }

        private IEnumerator OpeningAnimationCoroutine(float delay)
        {
            alphaAnimator.SetalphaClosed();
            // Scale is zeroed only after this wait, so for that frame the button keeps its
            // previous scale but is already transparent.
            yield return new WaitForEndOfFrame();

            scaleAnimator.SetScale(new Vector3(0f, 0f, 0f));
            yield return new WaitForSeconds(delay);
            alphaAnimator.ShowOpeningAlphaAnimation();
            scaleAnimator.StartUIScaleAnimation(new Vector3(1f, 1f, 1f), scaleAnimationCurve.Value);
        }
    }
}

/*
 * Configures the tutorial HUD avatar panel. It anchors the panel at a normalized screen point,
 * spawns a clickable avatar from a prefab, and sets the bubble's localization term. It also scales
 * the bubble in or out and controls a tap-to-continue hint and a full-screen button. The spawned
 * avatar belongs to the panel and is destroyed when it is replaced.
 */
using UnityEngine;
using UnityEngine.Events;
using MovementEffects;
using System.Collections.Generic;
using I2.Loc;

namespace MyBeautyFactory
{
    public class TutorialHudAvatarPanelUI : MonoBehaviour
    {
        [SerializeField]
        private Transform avatarPivot;
        [SerializeField]
        private UiScaleAnimation bubbleScaleAnimator;
        [SerializeField]
        private RectTransform panelRect;
        [SerializeField]
        private Vector3 invisibleBubbleScale = new Vector3(0, 0, 0);
        [SerializeField]
        private Vector3 visibleBubbleScale = new Vector3(1, 1, 1);
        [SerializeField]
        private GameObject tip;
        [SerializeField] 
        private UIAlphaAnimation tapToContinue;
        [SerializeField]
        private ButtonUI screenButton;
        [SerializeField]
        private FitToScreenSize buttonScreenFitter;
        [SerializeField]
        private Localize bubbleLoc;

        private GameObject currentTutorialAvatar;

        public void SetTutorialHudAvatarPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void ResetPosition()
        {
            SetPanelAnchorPosition(0.5f, 0.1388889f);
        }

        public void SetPanelAnchorPosition(float positionY)
        {
            SetPanelAnchorPosition(0.5f, positionY);
        }

        /// <summary>
        /// Setting anchorMin equal to anchorMax stops the rect from stretching. A zero
        /// anchoredPosition puts its pivot exactly on that normalized point, so (0.5, 0.1389)
        /// centres it horizontally about 14% up from the bottom.
        /// </summary>
        public void SetPanelAnchorPosition(float positionX, float positionY)
        {   
            panelRect.anchorMin = new Vector2(positionX, positionY);
            panelRect.anchorMax = new Vector2(positionX, positionY);
            panelRect.anchoredPosition = new Vector2(0,0);

            // The fitter is refreshed because the panel has just moved.
            if(buttonScreenFitter != null){
                buttonScreenFitter.SetRect();
            }
        }

        public void SetTutorialAvatar(GameObject tutorialAvatarPrefab, UnityAction onAvatarClick)
        {
            if (currentTutorialAvatar != null)
            {
                Destroy(currentTutorialAvatar);
            }

            // A null prefab still removes the previous avatar and leaves none in its place.
            if (tutorialAvatarPrefab == null)
            {
                return;
            }

            currentTutorialAvatar = Instantiate(tutorialAvatarPrefab, new Vector3(0, 0, 0), Quaternion.identity, avatarPivot);
            currentTutorialAvatar.transform.localPosition = Vector3.zero;
            currentTutorialAvatar.transform.localScale = Vector3.one;

            // The prefab needs a StaffAvatarUI component for the click callback to be attached.
            currentTutorialAvatar.GetComponent<MireTra.StaffAvatarUI>().SetOnClick(onAvatarClick);
        }

        public void SetBubbleText(string textTerm)
        {
            bubbleLoc.SetTerm(textTerm, null);
        }

        public void ShowBubble()
        {
            bubbleScaleAnimator.ShowScaleAnimation(visibleBubbleScale, null);
        }

        public void HideBubble()
        {
            bubbleScaleAnimator.ShowScaleAnimation(invisibleBubbleScale, null);
        }

        public void SetTapToContinue(bool setActive, float showDelay = 1.0f)
        {
            if (tapToContinue == null)
                return;

            if (tapToContinue != null)
            {
                tapToContinue.gameObject.SetActive(setActive);
                // Alpha starts at 0, so the hint stays invisible until its animation starts after
                // the delay.
                tapToContinue.TargetCanvas.alpha = 0;
            }

            DelayEffect(showDelay, () =>
            {
                // When the hint is turned off, the delayed callback does nothing.
                if (!setActive)
                    return;

                if (tapToContinue != null)
                {
                    tapToContinue.StartAnimation();
                }
            });
        }

        public void SetScreenButtonActive(bool setActive)
        {   
            if(screenButton == null)
                return;
            
            screenButton.SetButtonActive(setActive);
        }

        public void SetScreenButton(UnityAction onClick)
        {   
            if(screenButton == null)
                return;
            
            screenButton.SetButton(onClick);
        }

        void DelayEffect(float time, UnityAction oneEnd)
        {
            Timing.RunCoroutine(DelayCoroutine(time, oneEnd));
        }

        /// <summary>
        /// Waits on Timing.WaitForSeconds, then runs the callback if it is not null.
        /// </summary>
        private IEnumerator<float> DelayCoroutine(float time, UnityAction onEnd)
        {
            yield return Timing.WaitForSeconds(time);

            if (onEnd != null)
                onEnd();
        }
    }
}

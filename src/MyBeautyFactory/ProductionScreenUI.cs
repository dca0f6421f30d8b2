/*
 * MonoBehaviour for the production screen hover. It places itself at a world position projected to
 * the screen, refits that placement at the end of the frame, holds the sub-panels, and animates
 * its horizontal scroll back to a start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionScreenUI : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rectTransform = null;

        [SerializeField]
        private ProductionHoverHeaderController headerController = null;

        [SerializeField]
        private ProductionSlotsController slots = null;

        [SerializeField]
        private ProductionQueuePanelController inQueue = null;

        [SerializeField]
        public InProductionController inProductionController;

        [SerializeField]
        private ScrollRect scroll = null;

        [SerializeField]
        private float scrollStartPosNormalized = 0;

        /// <summary>
        /// Holds the running scroll animation, so a new ScrollToZero call can stop it first.
        /// </summary>
        private Coroutine scrollCorutine = null;

        public void SetHeaderController(ProductionHoverHeaderData data)
        {
            headerController.Initialize(data);
        }

        public ProductionSlotsController GetSlotsPanel()
        {
            return slots;
        }

        public ProductionQueuePanelController GetQueuePanel()
        {
            return inQueue;
        }

        public RectTransform GetQueuePanelTransform()
        {
            return inQueue.gameObject.GetComponent<RectTransform>();
        }

        public void ResetScrollPosition()
        {
            scroll.horizontalNormalizedPosition = 0;
        }

        public ScrollRect GetScrollRect()
        {
            return scroll;
        }

        /// <summary>
        /// Positions the hover immediately, then refits it at the end of the frame through
        /// DelayedFit.
        /// </summary>
        public void InitializeHover(Vector3 position)
        {
            rectTransform.anchoredPosition = ScreenHelper.GetScreenPosFromWorldPos(position);

            StartCoroutine(DelayedFit(position));
        }

        IEnumerator DelayedFit(Vector3 position)
        {
            yield return new WaitForEndOfFrame();
            FitToHover(position);
        }

        /// <summary>
        /// Adds the camera's FitToHover offset for this object to the world position, then converts
        /// the result to screen coordinates.
        /// </summary>
        public void FitToHover(Vector3 position)
        {
            position += ReferenceHolder.Get().engine.MainCamera.FitToHover(this.gameObject);

            rectTransform.anchoredPosition = ScreenHelper.GetScreenPosFromWorldPos(position);
        }

        /// <summary>
        /// Stopping the previous coroutine keeps two animations from fighting over the scroll
        /// position.
        /// </summary>
        public void ScrollToZero()
        {
            if (scrollCorutine != null)
            {
                StopCoroutine(scrollCorutine);
            }
            scrollCorutine = StartCoroutine(ScrollToZero(0.3f));
        }

        /// <summary>
        /// Lerps from the current position to scrollStartPosNormalized over time seconds. With time
        /// 0.3, a start of 1 and a target of 0, the position is near 0.5 at 0.15 seconds.
        /// </summary>
        IEnumerator ScrollToZero(float time)
        {
            float wholeTime = 0;
            float startPos = scroll.horizontalNormalizedPosition;
            while (wholeTime < time)
            {
                scroll.horizontalNormalizedPosition = Mathf.Lerp(startPos, scrollStartPosNormalized, wholeTime / time);
                wholeTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // Sets the exact target, because the loop ends before the lerp fraction reaches 1.
            scroll.horizontalNormalizedPosition = scrollStartPosNormalized;
        }
    }
}

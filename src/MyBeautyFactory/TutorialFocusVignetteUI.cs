/*
 * Moves and resizes a vignette rect toward a target rectangle while four black panels around it
 * are resized to fill the rest of the canvas. MoveToNextHighlightPoint stops any running move and
 * starts a coroutine. Each frame that coroutine scales the vignette by a ratio of curve values,
 * lerps the size and position toward the target, and refits the panels. Only one move runs at a
 * time, and moveToNextPlace tracks it. ShowOnRandomPosition builds a random step, opens the panel
 * through UIManager, and hands the data to the panel's controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialFocusVignetteUI : MonoBehaviour
    {
        [Header("Vignette panel")]
        [SerializeField] private RectTransform vignette;
        [Header("Ref black side panels")]
        [SerializeField] private RectTransform leftPanel;
        [SerializeField] private RectTransform rightPanel;
        [SerializeField] private RectTransform bottomPanel;
        [SerializeField] private RectTransform topPanel;
        [SerializeField] private RectTransform blackPanelHolder;

        [Header("Animations curves objects")]
        [SerializeField] private List<TutorialFocusVignetteAnimation> scaleTimeCurves;

        private RectTransform mainCanvas;
        private Coroutine moveToNextPlace;

        public RectTransform Vignette
        {
            get { return vignette; }
            set { vignette = value; }
        }

        public RectTransform LeftPanel
        {
            get { return leftPanel; }
            set { leftPanel = value; }
        }

        public RectTransform RightPanel
        {
            get { return rightPanel; }
            set { rightPanel = value; }
        }

        public RectTransform BottomPanel
        {
            get { return bottomPanel; }
            set { bottomPanel = value; }
        }

        public RectTransform TopPanel
        {
            get { return topPanel; }
            set { topPanel = value; }
        }

        public RectTransform BlackPanelHolder
        {
            get { return blackPanelHolder; }
            set { blackPanelHolder = value; }
        }

        public RectTransform MainCanvas
        {
            get
            {
                // The main canvas RectTransform is fetched from UIManager on first access and
                // cached after that.
                return mainCanvas ?? (mainCanvas = UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<RectTransform>());
            }
        }

        public List<TutorialFocusVignetteAnimation> ScaleTimeCurves
        {
            get { return scaleTimeCurves; }
            set { scaleTimeCurves = value; }
        }

        public void ShowOnRandomPosition()
        {
            TutorialFocusVignetteAnimationUnit TutorialFocusVignetteAnimationUnit = new TutorialFocusVignetteAnimationUnit
            {
                rect = ReturnRandom(),
                animationType = TutorialFocusVignetteAnimationCurveType.LargeBounce
            };

            TutorialFocusVignetteData TutorialFocusVignetteData = new TutorialFocusVignetteData {tutorialVignetteAnimationUnit = TutorialFocusVignetteAnimationUnit, tutorialFocusVignetteViewStrategy = new TutorialFocusVignetteViewStrategy()};

            UIManager.onShowPanel(UiPanel.TutorialFocusVignette);
            // The controller's view strategy later calls MoveToNextHighlightPoint on the vignette
            // UI with this unit.
            UIManager.onGetPanelReference(UiPanel.TutorialFocusVignette).GetComponent<TutorialFocusVignetteController>().Initialize(TutorialFocusVignetteData);
        }

        public void HideTestVignette()
        {
            UIManager.onClosePanel(UiPanel.TutorialFocusVignette);
        }

        /// <summary>
        /// The running move is dropped where it stands. The new move starts from the vignette's
        /// current size and position.
        /// </summary>
        public void SkipStep(TutorialFocusVignetteAnimationUnit tutorialVignetteAnimationUnit)
        {
            StopMoveCoroutine();
            MoveToNextHighlightPoint(tutorialVignetteAnimationUnit);
        }
        
        public void MoveToNextHighlightPoint(TutorialFocusVignetteAnimationUnit tutorialVignetteAnimationUnit)
        {
            StopMoveCoroutine();
            // Stopping first keeps two coroutines from writing the same RectTransform in one
            // frame.
            moveToNextPlace = StartCoroutine(MoveToNextPlace(tutorialVignetteAnimationUnit.rect, FindAnimationCurve(tutorialVignetteAnimationUnit.animationType)));
        }

        IEnumerator MoveToNextPlace(Rect rectPoint, TutorialFocusVignetteAnimation tutFocusVignetteAnimCurve)
        {
            Vector2 nextSizeDelta = new Vector2(rectPoint.width, rectPoint.height);
            Vector2 nextAnchoredPosition = new Vector2(rectPoint.x, rectPoint.y);

            var tempTime = 0f;
            // The animation length is the time of the curve's last key, so the curve needs at
            // least one key.
            float timeOfAnim = tutFocusVignetteAnimCurve.stepAnimationCurve.keys[tutFocusVignetteAnimCurve.stepAnimationCurve.keys.Length - 1].time;

            // Each frame then multiplies the size by curve(t)/curve(t - dt), so without the lerp
            // the products telescope to start size × curve(t). For example, curve(0) = 0.5 halves
            // a 200-wide vignette to 100 before the first frame.
            Vignette.sizeDelta *= tutFocusVignetteAnimCurve.stepAnimationCurve.Evaluate(0f);

            // Vector2.Lerp clamps its factor to 1. Once tempTime reaches timeOfAnim, the size and
            // position are set exactly to the target, and the loop ends at the next check.
            while (!IsRectGotToPlace(rectPoint))
            {
                tempTime += Time.deltaTime;
                var delta = tutFocusVignetteAnimCurve.stepAnimationCurve.Evaluate(tempTime) / tutFocusVignetteAnimCurve.stepAnimationCurve.Evaluate(tempTime - Time.deltaTime);

                Vignette.sizeDelta *= delta;

                // The lerp runs from the current value, not the start value, so the approach
                // speeds up. With timeOfAnim 0.5 s, at 0.1 s each axis covers 20% of the remaining
                // gap.
                Vignette.sizeDelta = Vector2.Lerp(Vignette.sizeDelta, nextSizeDelta, tempTime /timeOfAnim);
                Vignette.anchoredPosition = Vector2.Lerp(Vignette.anchoredPosition, nextAnchoredPosition, tempTime / timeOfAnim);
                
                UpdateSideBlackPanels();
                yield return null;
            }
        }

        /// <summary>
        /// The canvas anchoredPosition is divided by its scale and treated as the half-extent of
        /// the covered area. Bottom height is canvasYPos plus the vignette's bottom edge, and top
        /// height is canvasYPos minus its top edge. For example, with canvasYPos 960 and a vignette
        /// at y 100 with height 200, the bottom is 960 and the top is 760. The left and right
        /// widths follow the same rule on x. Their vertical offsets are then set to the bottom and
        /// top heights, so they fill only the band beside the vignette.
        /// </summary>
        void UpdateSideBlackPanels()
        {
            var canvasScale = MainCanvas.localScale;
            var canvasXPos = MainCanvas.anchoredPosition.x / canvasScale.x;
            var canvasYPos = MainCanvas.anchoredPosition.y / canvasScale.y;

            BottomPanel.sizeDelta = new Vector2(0, canvasYPos - (Vignette.sizeDelta.y * 0.5f - Vignette.anchoredPosition.y));
            TopPanel.sizeDelta = new Vector2(0, canvasYPos - (Vignette.anchoredPosition.y + Vignette.sizeDelta.y * 0.5f));
            LeftPanel.sizeDelta = new Vector2(canvasXPos - (Vignette.sizeDelta.x * 0.5f - Vignette.anchoredPosition.x), 0);
            LeftPanel.offsetMin = new Vector2(LeftPanel.offsetMin.x, BottomPanel.sizeDelta.y);
            LeftPanel.offsetMax = new Vector2(LeftPanel.offsetMax.x, -TopPanel.sizeDelta.y);
            RightPanel.sizeDelta = new Vector2(canvasXPos - (Vignette.anchoredPosition.x + Vignette.sizeDelta.x * 0.5f), 0);
            RightPanel.offsetMin = new Vector2(RightPanel.offsetMin.x, BottomPanel.sizeDelta.y);
            RightPanel.offsetMax = new Vector2(RightPanel.offsetMax.x, -TopPanel.sizeDelta.y);
        }

        /// <summary>
        /// All four values must match the target within Mathf.Approximately for the move to count
        /// as finished.
        /// </summary>
        bool IsRectGotToPlace(Rect rectangle)
        {
            if (Mathf.Approximately(Vignette.sizeDelta.x, rectangle.width))
            {
                if (Mathf.Approximately(Vignette.sizeDelta.y, rectangle.height))
                {
                    if (Mathf.Approximately(Vignette.anchoredPosition.x, rectangle.x))
                    {
                        if (Mathf.Approximately(Vignette.anchoredPosition.y, rectangle.y))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        void StopMoveCoroutine()
        {
            if (moveToNextPlace != null)
            {
                StopCoroutine(moveToNextPlace);
                // The handle is cleared so a later call does not stop an already stopped
                // coroutine.
                moveToNextPlace = null;
            }
        }
  
        public Rect ReturnRandom()
        {
            // The position falls in -300 to 300 on each axis and the size in 150 to 500.
            return new Rect(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(150f, 500f), UnityEngine.Random.Range(150f, 500f));
        }

        /// <summary>
        /// Returns the first entry with the matching type, or null if there is none.
        /// MoveToNextPlace reads the result directly, so every type used needs an entry.
        /// </summary>
        public TutorialFocusVignetteAnimation FindAnimationCurve(TutorialFocusVignetteAnimationCurveType type)
        {
            for (int i = 0; i < ScaleTimeCurves.Count; i++)
            {
                if (ScaleTimeCurves[i].animationCurveType == type)
                {
                    return ScaleTimeCurves[i];
                }
            }

            return null;
        }
    }
}

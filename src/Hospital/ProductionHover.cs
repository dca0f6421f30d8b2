/*
 * Shows a floating panel above a production object, with a horizontally scrolling row of item
 * elements, arrows and badges at its edges, and a progress bar. Initialize places the panel at the
 * object's world position and sets up the progress bar. UpdateHoverData then starts a checker that
 * every 0.1 s refreshes each element's visibility and, from that, the arrows and badges. Arrow
 * clicks smoothly scroll the ScrollRect to one end. Close stops both coroutines and destroys the
 * spawned item objects.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    public abstract class ProductionHover : BaseHover
    {
        #region INSPECTOR
	    
        [Header("Texts")]
        [SerializeField] protected TextMeshProUGUI ElixirNameText;

        [SerializeField]protected RectTransform ItemHover;
        [SerializeField] protected RectTransform ItemMenuFrame;
        [SerializeField] protected Transform itemsParent;
        [Header("Frames")]
        [SerializeField] protected ScrollRect scrollRect;
        [SerializeField] protected GameObject spotArea;
        
        [Header("Arrows")]
        [SerializeField] protected Image leftArrow;
        
        [Header("Badges")]
        [SerializeField] protected GameObject leftBadge;
        
        [SerializeField] protected Image rightArrow;
        
        [SerializeField] protected GameObject rightBadge;

        [SerializeField] protected GameObject collectingToolPosition;

        [SerializeField] private ProgressPanelHover progressPanelHover;

        [Header("Other")]
        [SerializeField] protected GameObject waitingMenu;
        
        #endregion
        
        #region COMMON

        /// <summary>
        /// Both coroutines are stopped before the base close so neither keeps touching the scroll
        /// view or elements afterwards. Unity's Destroy takes effect at the end of the frame, so
        /// childCount does not shrink while the loop runs and every child is visited.
        /// </summary>
        public override void Close()
        {
            StopCoroutines();
            base.Close();
            
            if (itemsParent != null)
            {
                for (int i = 0; i < itemsParent.childCount; i++)
                {
                    Destroy(itemsParent.GetChild(i).gameObject);
                }
            }
        }
        
        /// <summary>
        /// Index order is read as left-to-right scroll order by UpdateArrows and UpdateArrowsBadge.
        /// </summary>
        protected List<BaseHoverElement> hoverElements = new List<BaseHoverElement>();
        
        /// <summary>
        /// -1 default value
        /// </summary>
        protected int lastCurr = -1;
        
        protected List<GameObject> slotAreaObjects = new List<GameObject>();
        protected RotatableObject rotObj;
        
        [HideInInspector]
        public delegate void OnClose();
        
        /// <summary>
        /// Subclasses build their content here; it runs once, from Awake.
        /// </summary>
        protected abstract void Setup();

        /// <summary>
        /// Coroutine handles kept so they can be killed; they return to null only through the Stop
        /// methods.
        /// </summary>
        private IEnumerator<float> checkCoroutine;
        private IEnumerator<float> moveCoroutine;
        protected int totalItems;

        public abstract void SpeedUpWithDiamonds();

        #endregion
        
        private void Awake()
        {
            Setup();
        }

        public ProgressPanelHover GetProgressPanel()
        {
            return progressPanelHover;
        }

        /// <summary>
        /// Added to the grid position to reach the tile centre, e.g. an object at (3, 7) hovers at
        /// world (3.5, 0, 7.5).
        /// </summary>
        protected virtual Vector3 GetHoverOffset()
        {
            return new Vector3(0.5f, 0f, 0.5f);
        }

        /// <summary>
        /// The element list is cleared before the base setup so leftovers from a previous object
        /// are not scanned. The 2D grid position maps to world x and z. rotObj is stored only after
        /// positioning.
        /// </summary>
        protected virtual void Initialize(RotatableObject rotObj, Action OnClose = null)
        {
            hoverElements.Clear();
            base.Initialize(OnClose);

            SetLayout();
            
            // Flora machines in the Flora area hover 1.5 units up; everything else sits at ground
            // height 0.
            if(rotObj is FloraProductionMachine && rotObj.area == RotatableObject.Area.Flora)
            {
                SetWorldPointHovering(new Vector3(rotObj.position.x, 1.5f, rotObj.position.y) + GetHoverOffset());
            }
            else 
            {
                SetWorldPointHovering(new Vector3(rotObj.position.x, 0, rotObj.position.y) + GetHoverOffset());
            }

            this.rotObj = rotObj;
            
            if (progressPanelHover != null)
            {
                progressPanelHover.SetProgressbarEnabled(true);
                progressPanelHover.convertToTime = true;
            }
        }
        
        protected override void SetLayout() { }

        /// <summary>
        /// Refreshes every element's IsVisible flag; the arrow and badge passes read that flag, so
        /// this must run before them.
        /// </summary>
        public void CheckVisibility()
        {
            if (hoverElements != null)
            {
                for (int i = 0; i < hoverElements.Count; i++)
                {
                    hoverElements[i].UpdateVisibilitytFlag();
                }
            }
        }
        
        /// <summary>
        /// Left badge: scanning from the first element, a hidden element with a visible badge found
        /// before the first visible element turns it on. Right badge: once any element has been
        /// visible, the first later hidden element with a badge turns it on. Example: visibility
        /// [T,T,T,T,T,F] with a badge on the last gives right only.
        /// </summary>
        public void UpdateArrowsBadge()
        {
            bool leftBadgeVisible = false;
            bool rightBadgeVisible = false;
            bool previousIsVisible = false;
            
            // With five or fewer elements, both badges stay hidden.
            if (hoverElements != null && hoverElements.Count > 5)
            {
                for (int i = 0; i < hoverElements.Count; i++)
                {
                    // if element is not visible AND it has badge
                    if(!hoverElements[i].IsVisible && hoverElements[i].HasBadgeVisible)
                    {
                        leftBadgeVisible = true;
                        break;
                    }
                        
                    if(hoverElements[i].IsVisible)
                    {
                        break;
                    }
                }
                
                for (int i = 0; i < hoverElements.Count; i++)
                {
                    if (hoverElements[i].IsVisible)
                    {
                       previousIsVisible = true; 
                    }
                                        
                    if (previousIsVisible && !hoverElements[i].IsVisible && hoverElements[i].HasBadgeVisible)
                    {
                        rightBadgeVisible = true;
                        break;
                    }
                }
            }
            
            if (leftBadge != null)
            {
                leftBadge.SetActive(leftBadgeVisible);
            }

            if (rightBadge != null)
            {
                rightBadge.SetActive(rightBadgeVisible);
            }
        }

        /// <summary>
        /// Same scan as the badges, without the badge test: in effect the left arrow shows when the
        /// first element is hidden, and the right arrow shows when a hidden element follows a
        /// visible one. Example: [F,T,T,T,T,F] shows both arrows.
        /// </summary>
        public void UpdateArrows()
        {
            bool showRightArrow = false;
            bool showLeftArrow = false;
            bool previousIsVisible = false;
                                    
            if (hoverElements != null && hoverElements.Count > 5)
            {
                for (int i = 0; i < hoverElements.Count; i++)
                {
                    // if element is not visible (left)
                    if(!hoverElements[i].IsVisible)
                    {
                        showLeftArrow = true;
                        break;
                    }
                        
                    if(hoverElements[i].IsVisible)
                    {
                        break;
                    }
                }
                
                for (int i = 0; i < hoverElements.Count; i++)
                {
                    if (hoverElements[i].IsVisible)
                    {
                        previousIsVisible = true; 
                    }
                    
                    if (previousIsVisible && !hoverElements[i].IsVisible)
                    {
                        showRightArrow = true;
                        break;
                    }
                }
            }
            
            if (leftArrow != null)
            {
                leftArrow.enabled = showLeftArrow;
            }

            if (rightArrow != null)
            {
                rightArrow.enabled = showRightArrow;
            }
        }

        /// <summary>
        /// Normalized position 0 is the left end. Any running scroll is killed first so two
        /// coroutines don't fight over the position.
        /// </summary>
        public virtual void OnLeftArrowClick()
        {
            SoundsController.Instance.PlayButtonClick2();

            StopMoveCoroutine();
            moveCoroutine = Timing.RunCoroutine(MoveToCoroutine(0), Segment.Update);
        }

        public virtual void OnRightArrowClick()
        {
            SoundsController.Instance.PlayButtonClick2();

            StopMoveCoroutine();
            moveCoroutine = Timing.RunCoroutine(MoveToCoroutine(1), Segment.Update);
        }

        public virtual void UpdateHoverData()
        {
            // Starts the periodic checker; its handle lets Close or StopCheckCoroutine kill it.
            checkCoroutine = Timing.RunCoroutine(ItemVisibilityChecker(),Segment.Update);
        }

        private void StopCoroutines()
        {
            StopCheckCoroutine();
            StopMoveCoroutine();
        }

        public void StopMoveCoroutine()
        {
            if (moveCoroutine != null)
            {
                Timing.KillCoroutine(moveCoroutine);
                moveCoroutine = null;
            }
        }

        public void StopCheckCoroutine()
        {
            if (checkCoroutine != null)
            {
                Timing.KillCoroutine(checkCoroutine);
                checkCoroutine = null;
            }
        }

        /// <summary>
        /// Each frame moves 10% of the remaining distance, snapping to the target when within 0.001
        /// or after 5 s. Example: going from 0.5 to 1 takes about 60 frames. Velocity is then
        /// zeroed so ScrollRect inertia does not carry the view past the target.
        /// </summary>
        private IEnumerator<float> MoveToCoroutine(float targetPos)
        {
            targetPos = Mathf.Clamp(targetPos, 0, 1);
            
            float timer = 0f;

            if (scrollRect.horizontalNormalizedPosition == targetPos)
            {
                yield break;
            }

            while (true)
            {
                timer += Time.deltaTime;
                
                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetPos, 0.1f);

                if (timer > 5f || Mathf.Abs(scrollRect.horizontalNormalizedPosition - targetPos) < 0.001f)
                {
                    scrollRect.horizontalNormalizedPosition = targetPos;
                    break;
                }
                
                yield return 0f;
            }

            scrollRect.velocity = Vector2.zero;
        }

        /// <summary>
        /// Runs until killed. It waits about one frame before the first pass, then every 0.1 s
        /// updates visibility first and then badges and arrows, which depend on it.
        /// </summary>
        private IEnumerator<float> ItemVisibilityChecker()
        {
            yield return Timing.WaitForSeconds(Time.deltaTime);
            while (true)
            {
                CheckVisibility();
                UpdateArrowsBadge();
                UpdateArrows();
                
                yield return Timing.WaitForSeconds(0.1f);
            }
        }
    }
}

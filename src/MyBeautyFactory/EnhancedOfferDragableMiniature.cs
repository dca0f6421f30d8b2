/*
 * Implements a draggable miniature that checks whether its own screen rectangle overlaps a target
 * panel and sends drag phases to optional callbacks. Initialize makes it the UI's active tool and
 * stores the callbacks. It gives the base a completion action that runs onEnd when the miniature
 * ends over the target, or onRelease otherwise. It also caches the target's world rectangle and
 * posts a showed notification. Disabling or destroying clears the active tool and posts a closed
 * notification that carries the final overlap result.
 */
using System;
using Hospital;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MyBeautyFactory
{
    public class EnhancedOfferDragableMiniature : DraggableMiniature
    {
        private Rect dest;
        private RectTransform targetPanel;
        private UnityAction onMove;
        private UnityAction onRelease;
        private UnityAction onOutwith;
        private UnityAction onOver;

        public void Initialize(RectTransform targetPanel, UnityAction onEnd, UnityAction onMove = null, UnityAction onRelease = null, UnityAction onOutwith = null, UnityAction onOver = null)
        {
            UIController.get.ActiveTool = gameObject;
            this.targetPanel = targetPanel;
            this.onMove = onMove;
            this.onRelease = onRelease;
            this.onOutwith = onOutwith;
            this.onOver = onOver;
            // The base receives this closure. When the base calls it, the overlap test decides
            // between the onEnd and onRelease parameters, so a drop outside the target never calls
            // onEnd.
            Initialize(() =>
            {
                if (CheckIsOverState())
                {
                    onEnd?.Invoke();
                }
                else
                {
                    onRelease?.Invoke();
                }
            });

            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that
            // order, so corners[0] and corners[2] span the rectangle. The rectangle is computed
            // only here, so later overlap tests use the panel's position at initialization.
            Vector3[] corners = new Vector3[4];
            targetPanel.GetWorldCorners(corners);
            dest = new Rect(new Vector2(corners[0].x, corners[0].y),
                new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y));
            this.targetPanel = targetPanel;
            this.onMove = onMove;
            this.onRelease = onRelease;
            this.onOutwith = onOutwith;
            this.onOver = onOver;
            NotificationCenter.Instance.ServicePortraitShowed.Invoke(new BaseNotificationEventArgs());
        }

        private void OnDisable()
        {
            UIController.get.ActiveTool = null;
            NotificationCenter.Instance.ServicePortraitClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
        }
        
        /// <summary>
        /// Unity calls OnDisable before OnDestroy when an active object is destroyed, so the closed
        /// notification is posted from both methods.
        /// </summary>
        private void OnDestroy()
        {
            UIController.get.ActiveTool = null;
            NotificationCenter.Instance.ServicePortraitClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
            SoundsController.Instance.PlayPopUp();
        }

        /// <summary>
        /// Rebuilds this miniature's world rectangle on every call. For example, (0,0,10,10)
        /// against a destination of (5,5,10,10) overlaps and returns true.
        /// </summary>
        public override bool CheckIsOverState()
        {
            Vector3[] corners = new Vector3[4];
            myRectTransform.GetWorldCorners(corners);
            Rect rec = new Rect(new Vector2(corners[0].x, corners[0].y), new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y));
            return rec.Overlaps(dest);
        }
        
        public override void OnMoveState()
        {
            var dotProduct = Math.Abs(GetDotProduct());
            var dist = GetDist();
            // onMove fires only when the absolute value of GetDotProduct exceeds 0.5 and GetDist
            // exceeds 20. Both conditions must hold on the same call.
            if(dotProduct>0.5f && dist>20f) onMove?.Invoke();
        }

        public override void OnReleaseState()
        {
            onRelease?.Invoke();
        }

        public override void OutwithState()
        {
            onOutwith?.Invoke();
        }

        /// <summary>
        /// Runs onOver and then always returns false, whatever the callback did.
        /// </summary>
        public override bool OverState()
        {
            onOver?.Invoke();
            return false;
        }
    }
}

using System;
using UnityEngine;

namespace SimpleUI
{
    /// <summary>
    /// Base of the hovers shown over a point of the map. Only one hover is open at a time: opening
    /// one closes the one open before, and the open one is UIController.ActiveHover. The hover sits
    /// on the hovers panel of the canvas and follows its world point as the camera moves.
    /// </summary>
    public abstract class BaseHover : MonoBehaviour
    {
        public RectTransform hoverFrame;

        private Action onClose;
        private Vector3 worldPoint;
        private bool followsWorldPoint;

        /// <summary>
        /// Opens the hover; OnClose runs once, when it closes.
        /// </summary>
        protected void Initialize(Action OnClose = null)
        {
            UIController controller = UIController.get;

            // The hover open before (this one too, when it is opened again for another target)
            // closes first, so its own close callback runs.
            if (controller != null && controller.ActiveHover != null)
            {
                controller.ActiveHover.Close();
            }

            onClose = OnClose;

            AttachToCanvas();
            gameObject.SetActive(true);
            SetHoverScale();

            if (controller != null)
            {
                controller.ActiveHover = this;
            }
        }

        public virtual void Close()
        {
            // A hover destroyed with its scene has nothing left to close.
            if (this == null)
            {
                return;
            }

            UIController controller = UIController.get;
            if (controller != null && controller.ActiveHover == this)
            {
                controller.ActiveHover = null;
            }

            followsWorldPoint = false;
            gameObject.SetActive(false);

            // Cleared before the call, so a callback that closes the hover again ends here.
            Action callback = onClose;
            onClose = null;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Pins the hover over a world point; the point is kept on screen while the camera moves.
        /// </summary>
        public void SetWorldPointHovering(Vector3 point)
        {
            worldPoint = point;
            followsWorldPoint = true;
            UpdatePosition();
        }

        /// <summary>
        /// Moves the camera so the whole hover is on screen, shifting the pinned point by the
        /// correction the camera gives back.
        /// </summary>
        public void FitToHover()
        {
            ReferenceHolder holder = ReferenceHolder.Get();
            if (holder == null || holder.engine == null || holder.engine.MainCamera == null)
            {
                return;
            }

            worldPoint += holder.engine.MainCamera.FitToHover(gameObject);
            UpdatePosition();
        }

        protected virtual void Update()
        {
            if (followsWorldPoint)
            {
                UpdatePosition();
            }
        }

        /// <summary>
        /// Scale of the hover on the canvas, set each time it opens.
        /// </summary>
        protected virtual void SetHoverScale()
        {
            transform.localScale = Vector3.one;
        }

        protected abstract void SetLayout();

        private void UpdatePosition()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (!followsWorldPoint || rectTransform == null || Camera.main == null
                || UIManager.onGetPanelReference(UiPanel.MainCanvas) == null)
            {
                return;
            }

            rectTransform.anchoredPosition = ScreenHelper.GetScreenPosFromWorldPos(worldPoint);
        }

        /// <summary>
        /// Hovers are made from prefabs with no parent; they go on the hovers panel (or the main
        /// canvas when there is none).
        /// </summary>
        private void AttachToCanvas()
        {
            GameObject panel = UIManager.onGetPanelReference(UiPanel.HoversPanel);
            if (panel == null)
            {
                panel = UIManager.onGetPanelReference(UiPanel.MainCanvas);
            }

            if (panel != null && transform.parent != panel.transform)
            {
                transform.SetParent(panel.transform, false);
            }
        }
    }
}

/*
 * Forwards EventSystem pointer-down and pointer-up events on this UI object to callbacks set by
 * other code. Each event holds one callback, and setting a new one replaces the old one. When no
 * callback is set, the event logs an error instead of doing nothing. ClearHanlders drops both
 * callbacks. OnDrag runs the pointer-up callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MyBeautyFactory
{
    public class TouchHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private UnityAction OnPointerDownAction = null;

        private UnityAction OnPointerUpAction = null;

        public void SetOnPointerDownHandler(UnityAction action)
        {
            this.OnPointerDownAction = action;
        }
        
        public void SetOnPointerUpHandler(UnityAction action)
        {
            OnPointerUpAction = action;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnPointerDownAction != null)
            {
                OnPointerDownAction?.Invoke();
            }
            else
            {
                Debug.LogError("Nie ma przypisanego on pointer down action");
            }
        }

        /// <summary>
        /// Resets both callbacks, so later events only log errors until new handlers are set.
        /// </summary>
        internal void ClearHanlders()
        {
            this.OnPointerDownAction = null;
            this.OnPointerUpAction = null;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPointerUpAction != null)
            {
                OnPointerUpAction?.Invoke();
            }
            else
            {
                Debug.LogError("Nie ma przypisanego on pointer up action");
            }
        }

        /// <summary>
        /// Runs the same callback as pointer-up and logs the same error when it is missing.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (OnPointerUpAction != null)
            {
                OnPointerUpAction?.Invoke();
            }
            else
            {
                Debug.LogError("Nie ma przypisanego on pointer up action");
            }
        }
    }
}

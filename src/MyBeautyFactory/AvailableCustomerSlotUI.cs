/*
 * Holds the scene references for one customer slot and the setters that strategies call to fill
 * it. Portrait, selection indicator, callbacks and extra drag handlers are applied as soon as they
 * are set. A bounce requested while the object is inactive is stored and played on the next
 * OnEnable. Removal either destroys the object at once or waits for the width animation to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace MyBeautyFactory
{
    public class AvailableCustomerSlotUI : MonoBehaviour
    {
        /// <summary>
        /// Holds a bounce that was requested while the object was inactive. A later request
        /// replaces it, so at most one is kept.
        /// </summary>
        private UnityEngine.Events.UnityAction animateOnEnable;
#pragma warning disable 0649 // Submitted in the editor
        [SerializeField]
        private GameObject selectionIndicator;
        [SerializeField]
        private RectWidthScriptAnimation widthAnim;
        [SerializeField]
        private ServiceCustomerPortraitController customerPortrait;
        [SerializeField]
        private DragUI dragUI;
        [SerializeField]
        private PointerDownUI pointerDownUI;
        [SerializeField]
        private BounceScriptAnimation bounceAnimator;
        [SerializeField]
        private OnDragTrigger onDragTrigger;
        [SerializeField]
        private OnBeginDragTrigger onBeginDragTrigger;
        [SerializeField]
        private OnEndDragTrigger onEndDragTrigger;
#pragma warning restore 0649

        private void OnEnable()
        {
            // The pending action runs once and is then cleared, so enabling the object again does
            // not replay the bounce.
            if(animateOnEnable != null)
            {
                animateOnEnable();
                animateOnEnable = null;
            }
        }

        public void DestroyView() 
        {
            // An object that is not active in the hierarchy is destroyed at once and skips the
            // width animation.
            if (!gameObject.activeInHierarchy)
            {
                Destroy(gameObject);
                return;
            }
            // When the object is active, it is destroyed in the animation's completion callback,
            // after it has finished shrinking.
            widthAnim.StartAnimation(() =>
            {
                Destroy(gameObject);
            });
        }

        public void SetSelectionIndicatorActive(bool setActive)
        {
            selectionIndicator.SetActive(setActive);
        }

        public void SetCustomerPortraitActive(bool setActive)
        {
            customerPortrait.gameObject.SetActive(setActive);
        }

        public void SetCustomerPortrait(ServiceCustomerPortraitData data)
        {
            customerPortrait.Initialize(data);
        }

        public void SetDragAction(UnityEngine.Events.UnityAction action)
        {
            dragUI.SetOnDragAction(action);
        }

        public void SetPointerDownAction(UnityEngine.Events.UnityAction action)
        {
            pointerDownUI.SetOnPointerDownAction(action);
        }

        public void SetBeginDragAction(UnityEngine.Events.UnityAction action)
        {
            dragUI.SetOnDragStartAction(action);
        }

        public void SetBounce(bool shouldBounce, bool loop)
        {
            // When shouldBounce is false, the method does nothing. It does not stop a bounce that
            // is already playing or clear one that is pending.
            if(shouldBounce == true)
            {
                // The loop flag is set before the animation starts, so it applies whether the
                // bounce plays now or later from OnEnable.
                bounceAnimator.SetLoop(loop);
                if (gameObject.activeInHierarchy)
                {
                    RunAnimation();
                }
                else
                {
                    animateOnEnable = () =>
                    {
                        RunAnimation();
                    };
                }
            }
        }

        private void RunAnimation()
        {
            bounceAnimator.StartAnimation(null);
        }

        /// <summary>
        /// Each handler in the list is passed to the trigger, which forwards drag events to it. The
        /// same pattern is used for begin-drag and end-drag below.
        /// </summary>
        public void AddOnDragHandlers(List<IDragHandler> dragHandlers)
        {
            for (int i = 0; i < dragHandlers.Count; i++)
            {
                onDragTrigger.AddHandlerToPassTo(dragHandlers[i]);
            }
        }

        public void AddOnBeginDragHandlers(List<IBeginDragHandler> dragHandlers)
        {
            for (int i = 0; i < dragHandlers.Count; i++)
            {
                onBeginDragTrigger.AddHandlerToPassTo(dragHandlers[i]);
            }
        }

        public void AddOnEndDragHandlers(List<IEndDragHandler> dragHandlers)
        {
            for (int i = 0; i < dragHandlers.Count; i++)
            {
                onEndDragTrigger.AddHandlerToPassTo(dragHandlers[i]);
            }
        }
    }
}

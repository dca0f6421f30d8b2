/*
 * Shows a UI miniature that follows the mouse after Initialize and reports, through abstract
 * hooks, whether it is over a valid target. Update copies the mouse into inputPos and turns a
 * camera raycast into a map cell, and it flags a mouse-button release. A MEC coroutine in
 * LateUpdate reads that state each frame and calls OnMoveState, OverState, OutwithState and
 * OnReleaseState on changes. When it ends it invokes the onEnd callback and destroys the object.
 * Close or StopPositionCheckCoroutine kill the coroutine, so onEnd is skipped on that path.
 */
using System.Collections.Generic;
using IsoEngine;
using MovementEffects;
using UnityEngine;

namespace Hospital
{
    public abstract class DraggableMiniature : MonoBehaviour
    {
        /// <summary>
        /// Assigned only in Initialize; the coroutine and GetWorldRectCorners read it, so
        /// Initialize must run before Start.
        /// </summary>
        protected RectTransform myRectTransform;

        private SimpleUI.OnEvent onEnd;

        /// <summary>
        /// True while the miniature is over a target; it decides whether a release calls
        /// OnReleaseState.
        /// </summary>
        private bool canAddToProduction;

        /// <summary>
        /// Latched by Update on mouse-up and consumed by the coroutine on its next step.
        /// </summary>
        private bool tapReleased;

        private bool blockMovement;

        public bool firstObjectEncounter;

        private Vector2i positionV2I;

        private Vector3 startPos;

        private Vector3 inputPos;

        private IEnumerator<float> positionCheckCoroutine;

        public abstract void OnReleaseState();

        public abstract void OnMoveState();

        public abstract bool OverState();

        public abstract void OutwithState();

        public abstract bool CheckIsOverState();

        /// <summary>
        /// Runs the check in the LateUpdate segment, so each step sees the inputPos and tapReleased
        /// values that Update wrote in the same frame.
        /// </summary>
        private void Start()
        {
            canAddToProduction = false;
            tapReleased = false;
            positionCheckCoroutine = Timing.RunCoroutine(PositionCheckCoroutine(), Segment.LateUpdate);
        }

        /// <summary>
        /// Paired with the DraggableMiniatureShowed notification sent in Initialize.
        /// </summary>
        private void OnDestroy()
        {
            NotificationCenter.Instance.DraggableMiniatureClosed.Invoke(new BaseNotificationEventArgs());
        }

        /// <summary>
        /// Starts at the mouse position and records it as startPos, the origin for GetDist and
        /// GetDotProduct.
        /// </summary>
        public void Initialize(SimpleUI.OnEvent oneEnd = null)
        {
            onEnd = oneEnd;
            inputPos = Input.mousePosition;
            transform.position = inputPos;

            startPos = transform.position;
            myRectTransform = GetComponent<RectTransform>();

            NotificationCenter.Instance.DraggableMiniatureShowed.Invoke(new BaseNotificationEventArgs());
        }

        public void Close()
        {
            // Killing the coroutine here means onEnd is not invoked, unlike a normal release.
            StopPositionCheckCoroutine();
            firstObjectEncounter = false;
        }

        private void Update()
        {
            if (UIManager.onGetPanelReference(UiPanel.LevelUpScreen).activeSelf)
            {
                // Close only queues the destroy, so the rest of this Update still runs this frame.
                Close();
            }

            if (!blockMovement)
            {
                inputPos = Input.mousePosition;
            }

            transform.position = inputPos;

            if (Input.GetMouseButtonUp(0))
            {
                tapReleased = true;
            }

            var currentPosition = ReferenceHolder.Get().engine.MainCamera.RayCast(inputPos);
            // Adds 0.65 and truncates toward zero: a hit at x 3.4 gives 4.05, so cell 4; at x 3.3
            // it gives 3.95, so cell 3.
            positionV2I = new Vector2i((int) (currentPosition.x + 0.65f), (int) (currentPosition.z + 0.65f));
        }

        private IEnumerator<float> PositionCheckCoroutine()
        {
            var isOverPast = false;
            var isCoroutineLoop = true;

            while (isCoroutineLoop)
            {
                OnMoveState();

                bool isOver;

                var vrect = new Vector3[4];
                myRectTransform.GetWorldCorners(vrect);
                if (CheckIsOverState())
                {
                    isOver = true;
                }
                else
                {
                    isOver = false;
                }

                // Hooks fire only on a change of state, not on every frame the miniature stays
                // over or away from a target.
                if (isOver != isOverPast)
                {
                    if (isOver)
                    {
                        canAddToProduction = true;
                        // If OverState returns true, the drag ends at once, before any release is
                        // handled.
                        if (OverState())
                        {
                            break;
                        }
                    }
                    else
                    {
                        canAddToProduction = false;
                        OutwithState();
                    }
                }

                isOverPast = isOver;

                if (tapReleased)
                {
                    // On release the over-state is cleared first; OnReleaseState runs only if the
                    // last check found a target.
                    OutwithState();
                    if (canAddToProduction)
                    {
                        OnReleaseState();
                    }

                    break;
                }

                yield return 0f;

                // Stops the loop once the object is gone or inactive; in that case the object is
                // not destroyed below.
                isCoroutineLoop = gameObject != null && gameObject.activeInHierarchy;
            }

            if (onEnd != null)
            {
                onEnd.Invoke();
            }

            if (isCoroutineLoop)
            {
                Destroy(gameObject);
            }
        }

        public void StopPositionCheckCoroutine()
        {
            if (positionCheckCoroutine != null)
            {
                Timing.KillCoroutine(positionCheckCoroutine);
                positionCheckCoroutine = null;
            }

            // Destroy is deferred by Unity, so the caller may still use this object until the end
            // of the frame.
            if (gameObject != null && gameObject.activeInHierarchy)
            {
                Destroy(gameObject);
            }
        }

        public Vector3[] GetWorldRectCorners()
        {
            var vector3 = new Vector3[4];
            myRectTransform.GetWorldCorners(vector3);
            return vector3;
        }

        public Vector2i GetOnMapPosition()
        {
            return positionV2I;
        }

        public float GetDotProduct()
        {
            // Normalizing a zero offset gives a zero vector, so with no drag this returns 0; a
            // straight upward drag returns 1.
            var curretPost = (inputPos - startPos).normalized;
            return Vector3.Dot(curretPost, Vector3.up);
        }

        public float GetDist()
        {
            return Vector3.Distance(inputPos, startPos);
        }
    }
}

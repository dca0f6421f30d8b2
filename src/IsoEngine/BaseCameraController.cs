using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IsoEngine
{
    /// <summary>
    /// The map camera: it looks down at the ground plane (y = 0), pans when the player drags,
    /// glides to points, follows a target and zooms by the size of its orthographic view. The
    /// zoom is the view's half height in world units, so a smaller zoom shows less of the map.
    /// </summary>
    public class BaseCameraController : MonoBehaviour
    {
        /// <summary>
        /// What the player may do with the camera.
        /// </summary>
        [Serializable]
        public class CameraSettings
        {
            public bool ZoomEnabled = true;
            public bool MoveEnabled = true;
        }

        /// <summary>
        /// Raised whenever the camera moved, whoever moved it.
        /// </summary>
        public static event Action onCameraMove;

        public event Action OnMove;
        public event Action OnZoom;
        public event Action OnZoomGesture;
        public event Action OnDoubleFingerSwipe;

        public CameraSettings Settings = new CameraSettings();
        public float MinZoom = 3f;

        /// <summary>
        /// While true the player's drags are ignored; code may still move the camera.
        /// </summary>
        public bool BlockUserInput;

        /// <summary>
        /// While true taps on map objects are not passed on to them.
        /// </summary>
        public bool BlockRotatableClick;

        [SerializeField] private Camera cameraComponent;
        [SerializeField] private float maxZoom = 12f;
        [SerializeField] private float startZoom = 7f;

        private float zoom;
        private Transform followTarget;
        private bool followAfterMove;

        private bool moving;
        private bool moveForced;
        private Vector3 moveStartLook;
        private Vector3 moveTargetLook;
        private float moveStartTime;
        private float moveDuration;

        private bool zooming;
        private float zoomStart;
        private float zoomTarget;
        private float zoomStartTime;
        private float zoomDuration;

        private bool dragging;
        private Vector3 dragGroundPoint;
        private int lastTouchCount;
        private float pinchDistance;
        private Vector3 lastPosition;

        private void Awake()
        {
            if (cameraComponent == null)
            {
                cameraComponent = GetComponent<Camera>();
            }
            zoom = cameraComponent != null && cameraComponent.orthographic ? cameraComponent.orthographicSize : startZoom;
            ApplyZoom(Mathf.Clamp(zoom, MinZoom, maxZoom), false);
            lastPosition = transform.position;
        }

        /// <summary>
        /// True while the pointer (or, with anyTouch, any finger) is over a UI element, so a tap
        /// there is not a tap on the map.
        /// </summary>
        public static bool IsPointerOverInterface(bool anyTouch = false)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return false;
            }
            if (eventSystem.IsPointerOverGameObject())
            {
                return true;
            }
            if (anyTouch)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (eventSystem.IsPointerOverGameObject(i))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The point on the ground in the middle of the view.
        /// </summary>
        public Vector3 LookingAt
        {
            get { return GroundPoint(transform.position, transform.forward); }
        }

        public float GetZoom()
        {
            return zoom;
        }

        /// <summary>
        /// Where the zoom sits between MinZoom (0) and the widest zoom (1).
        /// </summary>
        public float GetZoomScale()
        {
            if (maxZoom <= MinZoom)
            {
                return 0f;
            }
            return Mathf.Clamp01((zoom - MinZoom) / (maxZoom - MinZoom));
        }

        /// <summary>
        /// The ground point under a screen position (pixels, (0,0) at the bottom left).
        /// </summary>
        public Vector3 RayCast(Vector3 screenPosition)
        {
            if (cameraComponent == null)
            {
                return LookingAt;
            }
            Vector3 near = cameraComponent.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            Vector3 far = cameraComponent.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1f));
            Vector3 direction = far - near;
            if (direction.sqrMagnitude < 1e-8f)
            {
                direction = transform.forward;
            }
            return GroundPoint(near, direction);
        }

        /// <summary>
        /// Glides the view so it centres on point within time seconds. With forceMove the player
        /// cannot interrupt the glide by dragging. A followed target is dropped for good when
        /// noLongerFollow is set; otherwise following resumes once the glide ends. A zoom above
        /// zero is reached over the same time.
        /// </summary>
        public void SmoothMoveToPoint(Vector3 point, float time, bool forceMove = false, bool noLongerFollow = false, float zoom = 0f)
        {
            if (moving && moveForced && !forceMove)
            {
                return;
            }
            followAfterMove = !noLongerFollow && followTarget != null;
            if (noLongerFollow)
            {
                followTarget = null;
            }
            moveStartLook = LookingAt;
            moveTargetLook = new Vector3(point.x, 0f, point.z);
            moveStartTime = Time.time;
            moveDuration = Mathf.Max(0f, time);
            moveForced = forceMove;
            moving = true;
            dragging = false;
            if (zoom > 0f)
            {
                SmoothZoom(zoom, time);
            }
            if (moveDuration <= 0f)
            {
                StepMove();
            }
        }

        /// <summary>
        /// Changes the zoom to the target over time seconds. With zoomIn the change only happens
        /// when it brings the view closer, without it only when it widens the view. The target is
        /// kept within MinZoom and the widest zoom unless ignoreLimits is set.
        /// </summary>
        public void SmoothZoom(float targetZoom, float time, bool zoomIn = true, bool ignoreLimits = false)
        {
            float target = ignoreLimits ? targetZoom : Mathf.Clamp(targetZoom, MinZoom, maxZoom);
            if (zoomIn && target > zoom)
            {
                return;
            }
            if (!zoomIn && target < zoom)
            {
                return;
            }
            zoomStart = zoom;
            zoomTarget = target;
            zoomStartTime = Time.time;
            zoomDuration = Mathf.Max(0f, time);
            zooming = true;
            if (zoomDuration <= 0f)
            {
                StepZoom();
            }
        }

        /// <summary>
        /// Keeps the view centred on target until StopFollowing.
        /// </summary>
        public void FollowGameObject(Transform target)
        {
            followTarget = target;
            followAfterMove = false;
            moving = false;
        }

        public void StopFollowing()
        {
            followTarget = null;
            followAfterMove = false;
        }

        /// <summary>
        /// Ends any glide or zoom at once and hands the camera back to the player.
        /// </summary>
        public void StopCameraMoveAnywayAndUnblockPlayerInteraction()
        {
            moving = false;
            moveForced = false;
            zooming = false;
            dragging = false;
            BlockUserInput = false;
        }

        /// <summary>
        /// Moves the view so the hover panel (a UI element, laid out in screen pixels) lies fully
        /// on screen (at the bottom where the tutorial lets it), and returns the ground offset the view moves by.
        /// </summary>
        public Vector3 FitToHover(GameObject hover)
        {
            if (hover == null)
            {
                return Vector3.zero;
            }
            RectTransform rect = hover.GetComponent<RectTransform>();
            if (rect == null)
            {
                return Vector3.zero;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            float minX = Mathf.Min(Mathf.Min(corners[0].x, corners[1].x), Mathf.Min(corners[2].x, corners[3].x));
            float maxX = Mathf.Max(Mathf.Max(corners[0].x, corners[1].x), Mathf.Max(corners[2].x, corners[3].x));
            float minY = Mathf.Min(Mathf.Min(corners[0].y, corners[1].y), Mathf.Min(corners[2].y, corners[3].y));
            float maxY = Mathf.Max(Mathf.Max(corners[0].y, corners[1].y), Mathf.Max(corners[2].y, corners[3].y));

            float shiftX = 0f;
            float shiftY = 0f;
            if (minX < 0f)
            {
                shiftX = minX;
            }
            else if (maxX > Screen.width)
            {
                shiftX = maxX - Screen.width;
            }
            if (minY < 0f && TutorialConditions_MBF.IsFulfilled(new NormalHoverBottomFittingEnabledTutorialCondition(hover.GetComponent<SimpleUI.BaseHover>())))
            {
                shiftY = minY;
            }
            else if (maxY > Screen.height)
            {
                shiftY = maxY - Screen.height;
            }
            if (shiftX == 0f && shiftY == 0f)
            {
                return Vector3.zero;
            }

            Vector3 centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            Vector3 offset = RayCast(centre + new Vector3(shiftX, shiftY, 0f)) - RayCast(centre);
            SmoothMoveToPoint(LookingAt + offset, 0.3f);
            return offset;
        }

        private void Update()
        {
            ReadPlayerInput();
            if (moving)
            {
                StepMove();
            }
            else if (followTarget != null)
            {
                CentreOn(followTarget.position);
            }
            if (zooming)
            {
                StepZoom();
            }
            if (transform.position != lastPosition)
            {
                lastPosition = transform.position;
                if (OnMove != null)
                {
                    OnMove();
                }
                if (onCameraMove != null)
                {
                    onCameraMove();
                }
            }
        }

        /// <summary>
        /// One finger or the mouse drags the map under it; a drag cancels a glide that was not
        /// forced and any following. Two fingers pinch the zoom while it is enabled.
        /// </summary>
        private void ReadPlayerInput()
        {
            int touches = Input.touchCount;
            bool twoFingersDown = touches >= 2 && lastTouchCount < 2;
            lastTouchCount = touches;
            if (BlockUserInput || TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new CameraBlockedTutorialCondition()))
            {
                dragging = false;
                return;
            }
            if (twoFingersDown)
            {
                // A two-finger touch starts a pinch when zooming is allowed and is a two-finger
                // swipe when it is not.
                dragging = false;
                pinchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                if (Settings.ZoomEnabled)
                {
                    RaiseZoomGesture();
                }
                else
                {
                    RaiseDoubleFingerSwipe();
                }
                return;
            }
            if (touches >= 2)
            {
                // The view's size follows the fingers' spread: apart zooms in, together out.
                float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                if (Settings.ZoomEnabled && pinchDistance > 0f && distance > 0f)
                {
                    ApplyZoom(Mathf.Clamp(zoom * pinchDistance / distance, MinZoom, maxZoom), true);
                }
                pinchDistance = distance;
                return;
            }
            if (!Settings.MoveEnabled)
            {
                dragging = false;
                return;
            }
            if (Input.GetMouseButtonDown(0) && !IsPointerOverInterface())
            {
                dragging = true;
                dragGroundPoint = RayCast(Input.mousePosition);
            }
            else if (dragging && Input.GetMouseButton(0))
            {
                if (moving && moveForced)
                {
                    return;
                }
                Vector3 under = RayCast(Input.mousePosition);
                Vector3 delta = dragGroundPoint - under;
                if (delta.sqrMagnitude > 0f)
                {
                    moving = false;
                    followTarget = null;
                    transform.position += new Vector3(delta.x, 0f, delta.z);
                }
            }
            else if (dragging && !Input.GetMouseButton(0))
            {
                dragging = false;
            }
        }

        private void StepMove()
        {
            float t = moveDuration <= 0f ? 1f : Mathf.Clamp01((Time.time - moveStartTime) / moveDuration);
            float eased = t * t * (3f - 2f * t);
            CentreOn(Vector3.Lerp(moveStartLook, moveTargetLook, eased));
            if (t >= 1f)
            {
                moving = false;
                moveForced = false;
                if (!followAfterMove)
                {
                    followTarget = null;
                }
                followAfterMove = false;
            }
        }

        private void StepZoom()
        {
            float t = zoomDuration <= 0f ? 1f : Mathf.Clamp01((Time.time - zoomStartTime) / zoomDuration);
            ApplyZoom(Mathf.Lerp(zoomStart, zoomTarget, t), true);
            if (t >= 1f)
            {
                zooming = false;
            }
        }

        private void ApplyZoom(float value, bool notify)
        {
            bool changed = !Mathf.Approximately(value, zoom);
            zoom = value;
            if (cameraComponent != null)
            {
                cameraComponent.orthographicSize = zoom;
            }
            if (notify && changed && OnZoom != null)
            {
                OnZoom();
            }
        }

        /// <summary>
        /// Shifts the camera sideways (keeping its height and angle) so its view centre lies on
        /// the ground point under target.
        /// </summary>
        private void CentreOn(Vector3 target)
        {
            Vector3 looking = LookingAt;
            transform.position += new Vector3(target.x - looking.x, 0f, target.z - looking.z);
        }

        /// <summary>
        /// Where a ray from origin along direction meets the ground plane; a ray that never meets
        /// it gives the point straight below the origin.
        /// </summary>
        private static Vector3 GroundPoint(Vector3 origin, Vector3 direction)
        {
            if (Mathf.Abs(direction.y) < 1e-6f)
            {
                return new Vector3(origin.x, 0f, origin.z);
            }
            float distance = -origin.y / direction.y;
            Vector3 point = origin + direction * distance;
            return new Vector3(point.x, 0f, point.z);
        }

        private void RaiseZoomGesture()
        {
            if (OnZoomGesture != null)
            {
                OnZoomGesture();
            }
        }

        private void RaiseDoubleFingerSwipe()
        {
            if (OnDoubleFingerSwipe != null)
            {
                OnDoubleFingerSwipe();
            }
        }
    }
}

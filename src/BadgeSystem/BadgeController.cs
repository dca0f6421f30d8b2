/*
 * Shows a tappable badge over a room or object and keeps it in step with game state. Initialize
 * picks an IBadges implementation from the parent type. Refresh requests only set shouldBeUpdated,
 * and LateUpdate turns them into at most one onBadgeStateUpdate per frame. SetState stores new
 * BadgeImageData and fires the animator's Open or OpenClose trigger. AnimationChangeStateTrigger
 * later copies the stored data into the sprites, text, colliders and click action. A release
 * counts as a click only when the drag lasted at most 0.3 seconds.
 */
using System.Collections;
using System;
using IsoEngine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BadgeSystem
{
    public class BadgeController : MonoBehaviour
    {
        /// <summary>
        /// Static and shared by all badges. The arguments are the parent kind, the badge type and
        /// the room's tag.
        /// </summary>
        public static Action<BadgeParent, BadgeType, string> onBadgeClickedAction =
            (parent, type, arg3) => { };
        public static Action<BadgeParent, BadgeType, string> onBadgeChangeState =
            (parent, type, arg3) => { };
        
        [SerializeField] private SpriteRenderer _badgeBackground;
        [SerializeField] private SpriteRenderer _badgeIcon;
        [SerializeField] private SpriteRenderer _badgeSubIcon;
        [SerializeField] private TextMeshPro _chapterNumber;
        [SerializeField] private CapsuleCollider _mainCollider;
        [SerializeField] private CapsuleCollider _roomCollider;
        [SerializeField] private GameObject _stars;
        [SerializeField] private GameObject _2Stars;
        [SerializeField] private GameObject _3Stars;
        [SerializeField] private SpriteRenderer[] _2starList;
        [SerializeField] private SpriteRenderer[] _3starList;
        [SerializeField] private AnimationCurve pulsingCurve;
        [SerializeField] private GameObject glow;
        [SerializeField] private GameObject premiumTimer;
        /// <summary>
        /// Seconds per unit of curve time, since PulsAnimation divides deltaTime by this value.
        /// </summary>
        [SerializeField] private float pulsAnimLenghtSeconds = 1.0f;

        [SerializeField] private ScriptUIAnimation blinkAnimation;
        [SerializeField] private bool isBlinkingIdle;

        /// <summary>
        /// Set by BadgeNotificationCenter and cleared in LateUpdate, so several requests in one
        /// frame collapse into one update.
        /// </summary>
        public bool shouldBeUpdated;


        private UnityAction _OnClick;
        private BadgeParent _parent = BadgeParent.Default;
        private Animator _animator;
        private BadgeImageData _currentBadgeImageData;
        private Hospital.RotatableObject _parentRotatableObject;
        private IBadges _badge;

        /// <summary>
        /// A hold longer than this many seconds is treated as a drag, not a click.
        /// </summary>
        private float _maxDragTime = 0.3f;
        private bool _isDragging;
        private float _dragTime;
        private Coroutine _dragCounter;

        private BadgeNotificationCenter _badgeNotificationCenter;
        private Coroutine pulsCorutine;
        public BadgeType currentBadge => _currentBadgeImageData.badgeType;

        /// <summary>
        /// Requires the rotatable object set through the public Initialize.
        /// </summary>
        private string ThisRoomType => _parentRotatableObject.GetBaseRoomInfo().Tag;

        private bool isInEditMode => Hospital.HospitalAreasMapController.isInEditMode;

        public bool IsInitialized { get; private set; }

        public static event Action<ObjectEventArgs> BadgeClicked;
        #region unity events

        public void OnEnable()
        {
            // Colliders follow the applied badge state, so an empty badge takes no taps.
            _roomCollider.enabled = _currentBadgeImageData.isRoomColliderEnabled;
            _mainCollider.enabled = _currentBadgeImageData.isMainColliderEnabled;
            Initialize();
            // This is the shared static action, so enabling one badge asks every subscribed badge
            // to refresh.
            BadgeNotificationCenter.onBadgeRefreshDemand();
            StartBlinkAnimation();
        }

        #endregion

        /// <summary>
        /// Must run before the badge can show anything, because the private Initialize does nothing
        /// while the parent is Default.
        /// </summary>
        public void Initialize(Hospital.RotatableObject rotatableObject, BadgeParent parent)
        {
            _parent = parent;
            _parentRotatableObject = rotatableObject;
            Initialize();

            BadgeNotificationCenter.onBadgeRefreshDemand();
        }

        private void Initialize()
        {
            if (_badgeNotificationCenter == null)
            {
                // Created once per controller; its constructor subscribes this controller to the
                // refresh sources.
                _badgeNotificationCenter = new BadgeNotificationCenter(this);
            }

            // For a Default parent or an inactive object, IsInitialized stays false, so later
            // updates retry through onBadgeStateUpdate.
            if (_parent != BadgeParent.Default && gameObject.activeInHierarchy)
            {
                _animator = gameObject.GetComponent<Animator>();

                if (_animator == null)
                {
                    return;
                }

                // While visiting, a disabled animator is left disabled.
                if (!_animator.enabled && !Hospital.VisitingController.Instance.IsVisiting)
                {
                    _animator.enabled = true;
                }

                switch (_parent)
                {
                    case BadgeParent.RelaxHut:
                        _badge = new RelaxHutBadge();
                        break;
                    case BadgeParent.TreatmentRoom:
                        _badge = new TreatmentRoomBadge();
                        break;
                    case BadgeParent.Storage:
                        _badge = new StorageBadge();
                        break;
                    case BadgeParent.Obstacle:
                        _badge = new RemovableDecorationBadge();
                        break;
                    default:
                        break;
                }

                // Parent kinds with no case leave no badge on a first initialization, and
                // IsInitialized stays false.
                if (_badge == null)
                {
                    return;
                }

                // A false result keeps the badge hidden and makes the next update try again.
                IsInitialized = _badge.Initialize(_parentRotatableObject);
            }
        }

        #region input events

        private void OnMouseDrag()
        {
            // The timer coroutine starts once per drag, even though this handler runs every frame
            // while the pointer is held.
            if (_OnClick != null && !BaseCameraController.IsPointerOverInterface(true))
            {
                _isDragging = true;
                if (_dragCounter == null)
                {
                    _dragCounter = StartCoroutine(DraggingTime());
                }
            }
        }

        private IEnumerator DraggingTime()
        {
            _dragTime = 0f;
            while (_isDragging)
            {
                _dragTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnMouseUp()
        {
            if (_OnClick != null && !BaseCameraController.IsPointerOverInterface(true))
            {
                // The hold time decides click versus drag. For example, 0.2 s fires the click
                // actions, while 0.5 s only ends the drag.
                if (_dragTime <= _maxDragTime)
                {
                    if (onBadgeClickedAction != null)
                    {
                        onBadgeClickedAction(_parent, _currentBadgeImageData.badgeType, ThisRoomType);
                    }

                    if (BadgeClicked != null)
                    {
                        BadgeClicked(new ObjectEventArgs(_parentRotatableObject, null));
                    }

                    // The action comes from the last applied image data, and a refresh for all
                    // badges follows it.
                    _OnClick();

                    BadgeNotificationCenter.onBadgeRefreshDemand();
                }

                // The drag timer is stopped and zeroed whether or not the release counted as a
                // click.
                if (_isDragging)
                {
                    _isDragging = false;
                    StopCoroutine(_dragCounter);
                    _dragCounter = null;
                    _dragTime = 0f;
                }
            }
        }

        #endregion


        private void LateUpdate()
        {
            if (shouldBeUpdated)
            {
                shouldBeUpdated = false;
                onBadgeStateUpdate();
            }
        }

        public void onBadgeStateUpdate()
        {
            // While uninitialized, the badge hides its parts, retries setup, and waits for the
            // next refresh request before drawing.
            if (!IsInitialized)
            {
                DeactivateChildrens();
                Initialize();
                return;
            }

            // Edit mode always shows the empty badge.
            if (isInEditMode)
            {
                SetState(_badge.GetEmptyBadgeImageData());
                return;
            }

            BadgeImageData newState = _badge.GetCurrentBadgeToShow();
            // A state whose type matches the shown one returns here, unless that type is Empty or
            // TreatmentShowStars. Those two always reach SetState, where equality is checked field
            // by field.
            if (newState.badgeType != BadgeType.Empty && newState.badgeType == currentBadge &&
                newState.badgeType != BadgeType.TreatmentShowStars)
            {
                return;
            }

            SetState(newState);
        }

        private void DeactivateChildrens()
        {
            _badgeBackground.gameObject.SetActive(false);
            _badgeIcon.gameObject.SetActive(false);
            _badgeSubIcon.gameObject.SetActive(false);
            _chapterNumber.gameObject.SetActive(false);

            _stars.gameObject.SetActive(false);
            _2Stars.gameObject.SetActive(false);
            _3Stars.gameObject.SetActive(false);

            blinkAnimation.gameObject.SetActive(false);
            if (pulsCorutine != null)
                StopCoroutine(pulsCorutine);
        }

        private void ActivateChildrens()
        {
            _badgeBackground.gameObject.SetActive(true);
            _badgeIcon.gameObject.SetActive(true);
            _badgeSubIcon.gameObject.SetActive(true);
            _chapterNumber.gameObject.SetActive(true);
            
            // The star groups stay hidden here; only SetBadgeStars turns them on.
            _stars.gameObject.SetActive(false);
            _2Stars.gameObject.SetActive(false);
            _3Stars.gameObject.SetActive(false);

            blinkAnimation.gameObject.SetActive(isBlinkingIdle);
            StartBlinkAnimation();

        }

        private void SetState(BadgeImageData badgeImageData)
        {
            // This uses BadgeImageData's own ==, which compares type, icon, sub icon, pack size
            // and completed treatments. An unchanged Empty state still re-hides the parts.
            if (badgeImageData == _currentBadgeImageData)
            {
                if (badgeImageData.badgeType == BadgeType.Empty)
                    DeactivateChildrens();
                return;
            }
            // Without an animator nothing is applied, and _currentBadgeImageData keeps its old
            // value.
            if (_animator == null)
            {
                return;
            }
            
            ActivateChildrens();
            
            // The previous data picks the animation: opening from empty uses Open, and replacing a
            // shown badge uses OpenClose. The renderers are not touched here.
            if (_currentBadgeImageData == _badge.GetEmptyBadgeImageData())
            {
                _animator.SetTrigger("Open");
            }
            else
            {
                _animator.SetTrigger("OpenClose");
            }

            _currentBadgeImageData = badgeImageData;
            // Blinking is on for both ready-to-treat types while the tutorial condition is unmet,
            // and off for everything else.
            SetBlinking((_currentBadgeImageData.badgeType == BadgeType.ClientsReadyToTreat || _currentBadgeImageData.badgeType == BadgeType.ClientsPremiumReadyToTreat) && !TutorialConditions_MBF.IsFulfilled(new FlowesBlinkingDisabledTutorialCondition()));
        }

        
        public void AnimationChangeStateTrigger()
        {
            // Clearing the flag ends the DraggingTime loop if one is running.
            _isDragging = false;
            if (!IsInitialized)
            {
                return;
            }
            
            if (onBadgeChangeState != null)
            {
                onBadgeChangeState(_parent, _currentBadgeImageData.badgeType, ThisRoomType);
            }

            // Stars are set before the sprites, and only for TreatmentShowStars.
            if (_currentBadgeImageData.badgeType == BadgeType.TreatmentShowStars)
            {
                SetBadgeStars(_currentBadgeImageData);
            }

            _badgeBackground.sprite = _currentBadgeImageData.badgeBackground;
            _badgeIcon.sprite = _currentBadgeImageData.badgeIcon;
            _badgeIcon.transform.localScale = _currentBadgeImageData.badgeIconScale;
            _badgeIcon.transform.localRotation = Quaternion.Euler(_currentBadgeImageData.badgeIconRotate);
            _badgeSubIcon.sprite = _currentBadgeImageData.badgeSubIcon;
            // A sub icon whose sprite name contains "flower" is drawn at half size; all others use
            // unit scale.
            if (_currentBadgeImageData.badgeSubIcon != null && _currentBadgeImageData.badgeSubIcon.name.Contains("flower"))
            {
                _badgeSubIcon.transform.localScale = Vector3.one * 0.5f;
            }
            else
            {
                _badgeSubIcon.transform.localScale = Vector3.one;
            }
            _chapterNumber.text = _currentBadgeImageData.text;
            _OnClick = _currentBadgeImageData.onClickAction;
            // The colliders follow the new data, so a badge with disabled colliders stops taking
            // taps.
            _roomCollider.enabled = _currentBadgeImageData.isRoomColliderEnabled;
            _mainCollider.enabled = _currentBadgeImageData.isMainColliderEnabled;
            _chapterNumber.fontSize = 3;

            glow.SetActive(_currentBadgeImageData.isGlowActive);
            premiumTimer.SetActive(_currentBadgeImageData.hasPremiumTimer);


            // With no background sprite the blink object is hidden even when isBlinkingIdle is
            // set.
            if (_currentBadgeImageData.badgeBackground == null)
                blinkAnimation.gameObject.SetActive(false);
            else
            {
                blinkAnimation.gameObject.SetActive(isBlinkingIdle);
                StartBlinkAnimation();
            }
        }

        private void OnDestroy()
        {
            if (_badgeNotificationCenter != null)
            {
                // Detaching matters because the static events would otherwise keep calling into
                // this destroyed controller.
                _badgeNotificationCenter.RemoveListener();
            }
        }

        private void SetBadgeStars(BadgeImageData badgeImageData)
        {
            // Any pack size other than 2 or 3 leaves this empty array in place.
            SpriteRenderer[] currentStarList = new SpriteRenderer[0];
            _stars.SetActive(true);
            // Stars are lit for indexes below treatmentsCompleted. For example, pack size 3 with 2
            // completed shows the first two stars and hides the third.
            if (badgeImageData.packSize == 2)
            {
                _2Stars.SetActive(true);
                currentStarList = _2starList;
            }
            else if (badgeImageData.packSize == 3)
            {
                _3Stars.SetActive(true);
                currentStarList = _3starList;
            }

            for (int i = 0; i < currentStarList.Length; i++)
            {
                if (i < badgeImageData.treatmentsCompleted)
                {
                    currentStarList[i].gameObject.SetActive(true);
                }
                else
                {
                    currentStarList[i].gameObject.SetActive(false);
                }
            }

            // Any running pulse is stopped first, so only one coroutine scales _stars.
            if (pulsCorutine != null)
            {
                StopCoroutine(pulsCorutine);
            }

            pulsCorutine = StartCoroutine(PulsAnimation());
        }

        public void SetBlinking(bool isBlinking)
        {
            // The flag is set before starting and cleared after stopping, because both helpers act
            // only while isBlinkingIdle is true.
            if (isBlinking)
            {
                isBlinkingIdle = isBlinking;
                StartBlinkAnimation();
            }
            else
            {
                StopBlinkAnimation();
                isBlinkingIdle = isBlinking;
            }
        }


        private void StartBlinkAnimation()
        {
            if (isBlinkingIdle && blinkAnimation != null)
            {
                blinkAnimation.gameObject.SetActive(true);
                blinkAnimation.StartAnimation(null);
            }
        }

        private void StopBlinkAnimation()
        {
            if (isBlinkingIdle && blinkAnimation != null)
            {
                blinkAnimation.StopAnimation();
                blinkAnimation.gameObject.SetActive(false);
            }
        }

        private IEnumerator PulsAnimation()
        {
            var startTime = 0f;
            var currentScale = 1f;
            // PingPong wrapping makes the ever-growing time bounce across the curve's key range.
            // For example, with keys from 0 to 1 and a 1 s length, 1.5 s evaluates at 0.5 on the
            // way back. The loop runs until the coroutine is stopped.
            pulsingCurve.postWrapMode = WrapMode.PingPong;
            pulsingCurve.preWrapMode = WrapMode.PingPong;
            while (true)
            {
                startTime += Time.deltaTime / pulsAnimLenghtSeconds;
                currentScale = pulsingCurve.Evaluate(startTime);

                _stars.transform.localScale = new Vector3(currentScale, currentScale, currentScale);


                yield return new WaitForEndOfFrame();
            }
        }
    }
    
    /// <summary>
    /// A value snapshot of everything one badge state needs, from sprites and text to colliders,
    /// click action and star counts.
    /// </summary>
    public struct BadgeImageData
    {
        public BadgeType badgeType;
        public Sprite badgeBackground;
        public Sprite badgeIcon;
        public Vector3 badgeIconScale;
        public Vector3 badgeIconRotate;
        public Sprite badgeSubIcon;
        public string text;
        public bool isRoomColliderEnabled;
        public bool isMainColliderEnabled;
        public UnityAction onClickAction;
        public int treatmentsCompleted;
        public int packSize;
        public bool isGlowActive;
        public bool hasPremiumTimer;

        /// <summary>
        /// Equality ignores background, text, scale, rotation, colliders, click action, glow and
        /// timer, so states differing only there count as equal.
        /// </summary>
        public static bool operator ==(BadgeImageData c1, BadgeImageData c2)
        {
            if (c1.badgeType != c2.badgeType)
            {
                return false;
            }

            if (c1.badgeIcon != c2.badgeIcon)
            {
                return false;
            }

            if (c1.badgeSubIcon != c2.badgeSubIcon)
            {
                return false;
            }

            if (c1.packSize != c2.packSize)
            {
                return false;
            }

            if (c1.treatmentsCompleted != c2.treatmentsCompleted)
            {
                return false;
            }

            return true;
        }

        public static bool operator !=(BadgeImageData c1, BadgeImageData c2)
        {
            return !(c1 == c2);
        }
    }
}

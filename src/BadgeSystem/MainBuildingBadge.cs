/*
 * Drives the badge over the main building that points the player to a treatment room not yet
 * built. Start and the level-up, experience and edit-mode events all route to
 * GetCurrentBadgeToShow, which picks Empty or SmallBadge, while a tap on the building switches to
 * BigBadge. RefreshBadge turns state changes into animator triggers, and
 * AnimationChangeStateTrigger swaps the small and big visuals to match the last state.
 * IsAnyTreatmentMissing also stores the room that PlaceTreatment builds and ChangeTexts names.
 */
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Hospital;
using System.Collections.Generic;
using IsoEngine;

namespace BadgeSystem
{
	public class MainBuildingBadge : MonoBehaviour
	{
		

        private Rotations currentTreatmentBuilding;

        private const string AVAILABLE_TREATMENT_ROOM = "NEW_TREATMENT_UNLOCKED";

        private enum MainBuildingBadgeState
        {
            Default = -1,
            Empty = 0,
            SmallBadge,
            BigBadge
        }

        [SerializeField]
        private Transform _mainBuildingPosition;
        [SerializeField]
        private GameObject _smallBadge;
        [SerializeField]
        private GameObject _bigBadge;
        [SerializeField]
        private TMPro.TextMeshPro _bigBadgeText;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private CapsuleCollider _capsuleCollider;
        [SerializeField]
        private WorldSpaceButton _getTreatmentButton;

        internal bool isInVisitingMode
        {
            get { return ReferenceHolder.Get().engine.GetMap<HospitalAreasMapController>().VisitingMode; }
        }

        /// <summary>
        /// _badgeState is the requested state and _lastBadgeState the one already sent to the
        /// animator. Both start at Default, so the first request always differs and plays an
        /// animation.
        /// </summary>
        private MainBuildingBadgeState _badgeState = MainBuildingBadgeState.Default;
        private MainBuildingBadgeState _lastBadgeState = MainBuildingBadgeState.Default;

        #region Initialize
        private void Start()
        {
            _smallBadge.SetActive(false);
            _bigBadge.SetActive(false);

            // Each handler is removed before being added, so a repeated Start cannot register it
            // twice.
            GameState.OnLevelUp -= GetCurrentBadgeToShow;
			GameState.OnLevelUp += GetCurrentBadgeToShow;
            NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
			NotificationCenter.Instance.ExpAmountChanged.Notification += ExpAmountChanged_Notification;
			HospitalAreasMapController.onEditModeStateChange -= EditModeChange;
            HospitalAreasMapController.onEditModeStateChange += EditModeChange;

            GetCurrentBadgeToShow ();
        }

        private void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
        {
            // Fires at level 5 with more than 15 experience, the same threshold
            // GetCurrentBadgeToShow uses, then unsubscribes itself so it runs only once.
            if (eventArgs.level == 5 && eventArgs.expOnLevel > 15)
            {
                GetCurrentBadgeToShow();
                NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
            }
        }

        private void OnDisable()
        {
            GameState.OnLevelUp -= GetCurrentBadgeToShow;
            HospitalAreasMapController.onEditModeStateChange -= EditModeChange;
            NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
        }

        #endregion Initialize

        /// <summary>
        /// Checks run in order: visiting mode, then the level gate, then edit mode, then a missing
        /// room. The level gate hides the badge below level 5, and at level 5 with 15 experience or
        /// less. For example, level 5 with 20 experience or level 6 with any experience passes on
        /// to the later checks.
        /// </summary>
        public void GetCurrentBadgeToShow()
        {
            if (isInVisitingMode)
            {
                ShowEmptyBadge();
            }
            else if (GameState.Get().actualLevel < 6 && (GameState.Get().actualLevel != 5 || GameState.Get().ExperienceAmount <= 15))
            {
                ShowEmptyBadge();
            }
            else if (_isInEditMode)
            {
                ShowEmptyBadge();
            }
            else if (IsAnyTreatmentMissing())
            {
                ShowSmallBadge();
            }
            else
            {
                ShowEmptyBadge();
            }
        }

        /// <summary>
        /// Stored from the edit-mode event so GetCurrentBadgeToShow can hide the badge while
        /// editing.
        /// </summary>
        bool _isInEditMode = false;
        private void EditModeChange(bool isInEditMode)
        {
            _isInEditMode = isInEditMode;
            GetCurrentBadgeToShow();
        }

        private void ShowSmallBadge()
        {
            _badgeState = MainBuildingBadgeState.SmallBadge;
            RefreshBadge();
        }

        private void ShowBigBadge()
        {
            _badgeState = MainBuildingBadgeState.BigBadge;
            RefreshBadge();
        }

        private void ShowEmptyBadge()
        {
            _badgeState = MainBuildingBadgeState.Empty;
            RefreshBadge();
        }


        /// <summary>
        /// Returns early when the state is unchanged, so repeated calls do not replay animations.
        /// Going to Empty plays Close and leaving Empty plays Open. Any other change, including
        /// Default to a shown badge, plays OpenClose.
        /// </summary>
        private void RefreshBadge()
        {
            if (_lastBadgeState == _badgeState)
                return;

            if (_badgeState == MainBuildingBadgeState.Empty)
            {
                _animator.SetTrigger("Close");
                _lastBadgeState = _badgeState;
            }
            else if (_lastBadgeState == MainBuildingBadgeState.Empty)
            {
                _animator.SetTrigger("Open");
                _lastBadgeState = _badgeState;
            }
            else
            {
                _animator.SetTrigger("OpenClose");
                _lastBadgeState = _badgeState;
            }
        }

        /// <summary>
        /// Applies _lastBadgeState to the visuals. The big badge disables the capsule collider and
        /// wires its button to PlaceTreatment, while the small badge re-enables the collider. Other
        /// states change nothing here.
        /// </summary>
        public void AnimationChangeStateTrigger()
        {
            if (_lastBadgeState == MainBuildingBadgeState.BigBadge)
            {
                _capsuleCollider.enabled = false;
                _smallBadge.SetActive(false);
                _bigBadge.SetActive(true);
                _getTreatmentButton.SetButton(PlaceTreatment);
            }
            else if (_lastBadgeState == MainBuildingBadgeState.SmallBadge)
            {
                _capsuleCollider.enabled = true;
                _smallBadge.SetActive(true);
                _bigBadge.SetActive(false);
            }
        }

        float touchStartTime;
        static float margin = 20;
        Vector3 startMousePos;

        /// <summary>
        /// A press counts only outside visiting mode, off the interface and with fewer than two
        /// touches. Otherwise touchStartTime is set to -1 to mark the press as void.
        /// </summary>
        void OnMouseDown()
        {
            if (!VisitingController.Instance.IsVisiting && !BaseCameraController.IsPointerOverInterface() && Input.touchCount < 2)
            {
                touchStartTime = Time.time;
                startMousePos = Input.mousePosition;
            }
            else
            {
                touchStartTime = -1;
            }
        }

        public void OnMouseUp()
        {
            if (touchStartTime < 0 || BaseCameraController.IsPointerOverInterface())
            {
                return;
            }
            // A tap is a release within 0.5 seconds and within 20 pixels of the press point. For
            // example, a pointer that moved 25 pixels is treated as a drag and ignored.
            if (!BaseCameraController.IsPointerOverInterface() && Time.time - touchStartTime < 0.5)
            {
                if ((startMousePos - Input.mousePosition).magnitude < margin)
                {
                    OnClick();
                }
            }

            touchStartTime = -1;
        }

        private void OnClick()
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(_mainBuildingPosition.position, 1f, false, false, 7f);
			ShowBigBadge();

            // Installs a map touch handler that, when a tile is touched, stops the camera move and
            // recomputes the badge, which turns BigBadge back into the small or empty badge.
            ReferenceHolder.Get().engine.GetMap<HospitalAreasMapController>().ChangeOnTouchType((IsoEngine.Vector2i x) =>
            {
                ReferenceHolder.Get().engine.MainCamera.StopCameraMoveAnywayAndUnblockPlayerInteraction();
                GetCurrentBadgeToShow();
            });
        }

        public void PlaceTreatment()
        {
            // currentTreatmentBuilding comes from IsAnyTreatmentMissing. The room is placed facing
            // north at Vector2i.empty and announced with zero values before the badge is
            // recomputed.
            if (currentTreatmentBuilding != null)
            {
                HospitalAreasMapController.Map.GenerateSimpleRotatableItem(currentTreatmentBuilding, Rotation.North, Vector2i.empty);
                NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(currentTreatmentBuilding, 0, 0));
            }
            GetCurrentBadgeToShow();
        }

        private bool IsAnyTreatmentMissing()
        {
            // Scans levels 1 through the current level and returns on the first diagnostic room
            // whose tag has no positive built count, remembering it in currentTreatmentBuilding.
            // Other machine kinds are skipped.
            for(int i = 1; i <= GameState.Get().actualLevel; i++)
            {
                List<Rotations> rotationsForLevel = ResourcesHolder.Get().GetMachinesForLevel(i);

                foreach (Rotations rotation in rotationsForLevel)
                {
                    if (rotation.infos is DiagnosticRoomInfo)
                    {
                        if (!GameState.BuildedObjects.ContainsKey(rotation.infos.Tag) || GameState.BuildedObjects[rotation.infos.Tag] <= 0)
                        {
                            currentTreatmentBuilding = rotation;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region Localization

        public void LocalizationChanged()
        {
            StartCoroutine(ChangeTexts());
        }

        private IEnumerator ChangeTexts()
        {
            // Waits for the end of the frame, then rewrites the text only while the big badge is
            // shown. Newlines in the room title are replaced with spaces before it is inserted
            // into the translated message.
            yield return new WaitForEndOfFrame();
            
            if (_lastBadgeState == MainBuildingBadgeState.BigBadge)
            {
                string name = LocalizationManager.GetTermTranslation(HospitalAreasMapController.Map.drawerDatabase.GetObjectInfoWithTag(currentTreatmentBuilding.infos.Tag).ShopTitle).Replace('\n', ' ');
                _bigBadgeText.text = string.Format(LocalizationManager.GetTermTranslation(AVAILABLE_TREATMENT_ROOM), name);
            }
        }
        #endregion Localization
    }
}

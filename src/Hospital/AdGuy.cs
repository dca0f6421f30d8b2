/*
 * Drives a clickable ad-offer character whose animator and reward badge follow the shared ad offer
 * controller. Initialize must run first: it resets the character to idle with the badge closed and
 * installs three callbacks on that controller. Those callbacks then push availability, disabling
 * and reward collection into this object, and IsoDestroy removes them again. The isAvailable flag
 * set by the callbacks decides whether a click opens the reward popup or only shows a message.
 * ShowBadge and CloseBadge check _badgeState, so each Open or Close trigger fires only on a real
 * change.
 */
using UnityEngine;
using Hospital;
using MyBeautyFactory;
using I2.Loc;

namespace Hospital
{
    public class AdGuy : SuperObject
    {
        [SerializeField]
        Animator anim;
        [SerializeField]
        GameObject glowSprite;
        [SerializeField]
        private Animator _badgeAnimator = null;
        [SerializeField]
        private GameObjectScaleToCamera _scaleToCamera = null;
        [SerializeField]
        private GameObjectScaleToCamera _scaleToCamera2 = null;
        [SerializeField]
        private SpriteRenderer _badgeDiamondSprite = null;
        [SerializeField]
        private SpriteRenderer _badgeItemSprite = null;
        [SerializeField]
        private CapsuleCollider _badgeCollider = null;
        

        /// <summary>
        /// True only while an offer with a reward is displayed and not yet clicked. The callbacks,
        /// a click that opens the popup and IsoDestroy clear it.
        /// </summary>
        bool isAvailable = false;

        const string UNLOCK_AT_LEVEL = "UNLOCKS_AT_LEVEL";
        const string AD_GUY_FLOAT = "AD_GUY_FLOAT";
        const string LOAD_TRIGGER = "setActiveOnLoad";
        const string IDLE_TRIGGER = "setIdle";
        const string ACTIVE_TRIGGER = "setActive";
        const string EVENT_END_TRIGGER = "setDisabled";

        /// <summary>
        /// Starts true so the CloseBadge call in Initialize really fires the Close trigger and
        /// clears both badge sprites the first time.
        /// </summary>
        private bool _badgeState = true;

        public Animator GetAdGuyAnimator()
        {
            return anim;
        }

        void OnAwake()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Assigning with = replaces any callbacks already on the controller, so only the most
        /// recently initialized instance receives them.
        /// </summary>
        public void Initialize()
        {
            gameObject.SetActive(true);
            isAvailable = false;
            CloseBadge();
            _badgeCollider.enabled = false;
            anim.Play("Sign_Spinner_Idle_Stand");

            // When an ad becomes available, a reward is rolled if none exists yet. With a reward,
            // the badge opens and clicks are enabled, except in visiting mode, where nothing
            // changes. If no reward can be produced, the character falls back to idle with the
            // badge closed.
            ReferenceHolder.Get().adGuyOfferController.onAdAvailableToSee = () =>
            {
                if (AdGuyOfferSynchronizer.Instance.Reward == null)
                {
                    ReferenceHolder.Get().adGuyOfferController.RandomizeReward();
                }

                if (AdGuyOfferSynchronizer.Instance.Reward != null)
                {
                    if (HospitalAreasMapController.Map.VisitingMode == false)
                    {
                        anim.ResetTrigger(EVENT_END_TRIGGER);
                        anim.SetTrigger(LOAD_TRIGGER);
                        isAvailable = true;
                        _badgeCollider.enabled = true;
                        ShowBadge();
                    }

                }
                else
                {
                    isAvailable = false;
                    _badgeCollider.enabled = false;
                    CloseBadge();
                    anim.SetTrigger(IDLE_TRIGGER);
                }
            };

            // Ignored in visiting mode. Otherwise the offer is hidden and the end trigger set,
            // while the pending load trigger is reset so it cannot fire later.
            ReferenceHolder.Get().adGuyOfferController.onAdDisabled = () =>
            {
                if (HospitalAreasMapController.Map.VisitingMode == false)
                {
                    isAvailable = false;
                    _badgeCollider.enabled = false;
                    CloseBadge();
                    anim.SetTrigger(IDLE_TRIGGER);
                    anim.SetTrigger(EVENT_END_TRIGGER);
                    anim.ResetTrigger(LOAD_TRIGGER);
                }
            };

            // Plays the thanks animation directly. With anim_refresh true, CheckAnimation then
            // sets the idle trigger, because isAvailable was just cleared.
            ReferenceHolder.Get().adGuyOfferController.onRewardCollected = (bool anim_refresh) =>
            {
                isAvailable = false;
                _badgeCollider.enabled = false;
                CloseBadge();
                anim.ResetTrigger(LOAD_TRIGGER);
                anim.ResetTrigger(EVENT_END_TRIGGER);
                anim.Play("Sign_Spinner_Thanks");
                if (anim_refresh)
                {
                    CheckAnimation();
                }
            };
        }

        /// <summary>
        /// Checks run in order. Visiting mode ignores the click; below the offer unlock level, the
        /// level is formatted into the localized unlock text; an available offer with a reward
        /// opens the popup; anything else shows the float message. If the offer is available but
        /// the reward is gone, the click does nothing. Clearing isAvailable before opening the
        /// popup makes a second click show the message instead of reopening the popup.
        /// </summary>
        public override void OnClick()
        {
            if (visitingMode)
            {
                return;
            }

            if (GameState.Get().actualLevel < AlgorithmHolder.GetOfferUnlockLevel())
            {
                MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(UNLOCK_AT_LEVEL), AlgorithmHolder.GetOfferUnlockLevel()));
            }

            else if(isAvailable)
            {
                GiftReward rew = AdGuyOfferSynchronizer.Instance.Reward;
                if (rew != null)
                {
                    isAvailable = false;
                    AdGuyPopupInitializer initter = UIManager.onGetPanelReference(UiPanel.AdGuyPopup).GetComponent<AdGuyPopupInitializer>();
                    initter.Initialize(MyBeautyFactory.AdGuyPopupType.show, rew);
                    UIManager.onShowPanel(UiPanel.AdGuyPopup);
                }
                
            }
            else
            {
                MessageController.instance.
                    ShowMessage(ScriptLocalization.Get(AD_GUY_FLOAT));
            }
        }

        /// <summary>
        /// Resets the load and end triggers first so stale ones cannot override the active or idle
        /// trigger chosen from isAvailable.
        /// </summary>
        public void CheckAnimation()
        {
            anim.ResetTrigger(LOAD_TRIGGER);
            anim.ResetTrigger(EVENT_END_TRIGGER);
            if (isAvailable)
            {
                anim.SetTrigger(ACTIVE_TRIGGER);
            }
            else
            {
                anim.SetTrigger(IDLE_TRIGGER);
            }
        }

        /// <summary>
        /// Detaches the controller callbacks only when ReferenceHolder.Get(true) returns a holder,
        /// then returns the character to idle and hides it. The null checks let this run even when
        /// some serialized references are unassigned.
        /// </summary>
        public override void IsoDestroy()
        {
            if (ReferenceHolder.Get(true) != null)
            {
                ReferenceHolder.Get().adGuyOfferController.onAdAvailableToSee = null;
                ReferenceHolder.Get().adGuyOfferController.onRewardCollected = null;
                ReferenceHolder.Get().adGuyOfferController.onAdDisabled = null;
            }
            if (anim != null)
            {
                anim.ResetTrigger(LOAD_TRIGGER);
                anim.Play("Sign_Spinner_Idle_Stand");
            }

            if (glowSprite != null)
            {
                glowSprite.SetActive(false);
            }
            if (_badgeCollider != null)
            {
                _badgeCollider.enabled = false;
            }
            gameObject.SetActive(false);
            isAvailable = false;
        }

        /// <summary>
        /// Acts only while the badge is closed. The sprite goes into the diamond slot for diamond
        /// rewards and into the item slot otherwise. Without a sprite the badge stays closed and
        /// the collider is turned off.
        /// </summary>
        private void ShowBadge()
        {
            if (!_badgeState)
            {
                GiftRewardType giftRewardType = GiftRewardType.Default;
                Sprite sprite = ReferenceHolder.Get().adGuyOfferController.GetRewardSprite(out giftRewardType);
                if (sprite != null)
                {
                    if (giftRewardType == GiftRewardType.Diamond)
                    {
                        _badgeDiamondSprite.sprite = sprite;
                    }
                    else
                    {
                        _badgeItemSprite.sprite = sprite;
                    }
                    _scaleToCamera.Initialize();
                    _scaleToCamera2.Initialize();
                    _badgeAnimator.SetTrigger("Open");
                    _badgeState = true;
                    glowSprite.SetActive(true);
                }
                else
                {
                    _badgeCollider.enabled = false;
                    CloseBadge();
                }
            }
        }

        /// <summary>
        /// Clearing both sprite slots means the next ShowBadge starts from an empty badge,
        /// whichever reward type it shows.
        /// </summary>
        private void CloseBadge()
        {
            if (_badgeState)
            {
                _badgeAnimator.SetTrigger("Close");
                _badgeState = false;
                _badgeDiamondSprite.sprite = null;
                _badgeItemSprite.sprite = null;
                glowSprite.SetActive(false);
            }
        }

    }
}

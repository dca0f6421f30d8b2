/*
 * Drives one customer portrait. View strategies call its setters to show or hide indicators, spawn
 * the avatar, light star slots and run a discard countdown. Most setters return early when their
 * serialized reference is unassigned, so a prefab can omit rewards or a timer. The countdown uses
 * two coroutines: one refreshes the timer text every second, and one waits until the discard-soon
 * point to show the timer and fire the urgent trigger. Disabling the object stops coroutines, so
 * the last countdown request is kept in a delegate and restarted in OnEnable until
 * StopTimerCoroutines clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceCustomerPortraitUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject rewardObject;
        [SerializeField]
        private GameObject timerObject;
        [SerializeField]
        private Image cosmeticsReadyIndicator;
        [SerializeField]
        private GameObject clientDoneTreatingIndicator;
        [SerializeField]
        private GameObject clientInTreatmentIndicator;
        [SerializeField]
        private Transform customerAvatarPivot;
        [SerializeField]
        private List<CustomerStarController> doubleStars;
        [SerializeField]
        private List<CustomerStarController> tripleStars;
        [SerializeField]
        private TextMeshProUGUI coinsReward;
        [SerializeField]
        private TextMeshProUGUI expReward;
        [SerializeField]
        private TextMeshProUGUI timerText;
        [SerializeField]
        private Animator timerAnimator;
        /// <summary>
        /// Trigger set on timerAnimator when the countdown reaches the discard-soon point; it must
        /// match a trigger in that animator's controller.
        /// </summary>
        [SerializeField]
        private string urgentTrigger = "urgent";

        /// <summary>
        /// Instance created from the last avatar prefab; it is destroyed before a new one is
        /// created, so only one avatar sits under the pivot.
        /// </summary>
        private GameObject currentCustomerAvatar;
        /// <summary>
        /// Set by SetTimerCoroutine and cleared by StopTimerCoroutines; it replays the countdown
        /// start whenever the object is enabled again.
        /// </summary>
        private UnityAction runTimerOnEnable;
        /// <summary>
        /// Handles are kept so that each new start stops the previous run first, instead of leaving
        /// two loops writing the same text.
        /// </summary>
        private Coroutine timerCoroutine;
        private Coroutine timerIndicatorCoroutine;

        /// <summary>
        /// Restarts the countdown that Unity stopped when the object was disabled; does nothing
        /// when no countdown is registered.
        /// </summary>
        private void OnEnable()
        {
            runTimerOnEnable?.Invoke();
        }

        public void SetRewardObjectActive(bool setActive)
        {
            if (rewardObject == null)
            {
                return;
            }

            rewardObject.SetActive(setActive);
        }

        public void SetTimerObjectActive(bool setActive)
        {
            if (timerObject == null)
            {
                return;
            }

            timerObject.SetActive(setActive);
        }

        /// <summary>
        /// Destroys the previous avatar even when the new prefab or data is null, so passing null
        /// clears the portrait. The new instance is placed at the pivot's origin with unit scale,
        /// then initialized from the avatar data; the prefab must carry a CustomerAvatarController.
        /// </summary>
        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            if (currentCustomerAvatar != null)
            {
                Destroy(currentCustomerAvatar);
            }

            if (customerAvatarPrefab == null || customerAvatarData == null)
            {
                return;
            }

            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            currentCustomerAvatar.transform.localPosition = new Vector3(0, 0, 0);
            currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);

        }

        /// <summary>
        /// None hides the image and returns. Any other value shows the image and picks a sprite,
        /// and values other than Normal and Premium leave it visible with no sprite. The activeSelf
        /// checks skip SetActive when the state already matches.
        /// </summary>
        public void SetCosmeticsReadyIndicator(CosmeticReadyIndicatorType cosmeticReadyIndicatorType)
        {
            if (cosmeticReadyIndicatorType == CosmeticReadyIndicatorType.None)
            {
                if (cosmeticsReadyIndicator.gameObject.activeSelf)
                {
                    cosmeticsReadyIndicator.gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                if (!cosmeticsReadyIndicator.gameObject.activeSelf)
                {
                    cosmeticsReadyIndicator.gameObject.SetActive(true);
                }
            }

            switch(cosmeticReadyIndicatorType)
            {
                case CosmeticReadyIndicatorType.Normal:
                    cosmeticsReadyIndicator.sprite = ResourcesHolder.Get().hntNormalClientFlowerIcon;
                    break;
                case CosmeticReadyIndicatorType.Premium:
                    cosmeticsReadyIndicator.sprite = ResourcesHolder.Get().hntPremiumClientFlowerIcon;
                    break;
                default:
                    cosmeticsReadyIndicator.sprite = null;
                    break;
            }
        }

        /// <summary>
        /// Changes the object only when its state differs, and ignores an unassigned indicator.
        /// </summary>
        public void SetClientDoneIndicatorActive(bool setActive)
        {
            if (clientDoneTreatingIndicator != null && clientDoneTreatingIndicator.activeSelf != setActive)
            {
                clientDoneTreatingIndicator.SetActive(setActive);
            }
        }

        public void SetClientInTreatmentIndicator(bool setActive)
        {
            if (clientInTreatmentIndicator != null && clientInTreatmentIndicator.activeSelf != setActive)
            {
                clientInTreatmentIndicator.SetActive(setActive);
            }
        }

        public void SetCoinsReward(int coinsAmount)
        {
            if (coinsReward == null)
            {
                return;
            }
            coinsReward.text = coinsAmount.ToString();
        }

        public void SetExpReward(int expAmount)
        {
            if (expReward == null)
            {
                return;
            }
            expReward.text = expAmount.ToString();
        }

        /// <summary>
        /// There are separate slot lists for the two-star and three-star layouts. Every slot is
        /// hidden first, and only a total of 2 or 3 shows a layout; any other total leaves all
        /// slots hidden. Example: fulfilled 1, total 3 shows every triple slot, marks slot 0 earned
        /// and clears slots 1 and 2. starsFulfilled must lie between 0 and the total, and the
        /// chosen list must hold at least total slots.
        /// </summary>
        public void SetStars(int starsFulfilled, int totalStarsCount)
        {
            //Set all to false
            for (int i = 0; i < doubleStars.Count; ++i)
            {
                doubleStars[i].SetStarSlotActive(false);
            }

            for (int i = 0; i < tripleStars.Count; ++i)
            {
                tripleStars[i].SetStarSlotActive(false);
            }

            //Return if total stars count is zero
            if (totalStarsCount == 0)
            {
                return;
            }

            if (totalStarsCount == 2)
            {
                //Set active only ones with the starsCount total
                for (int i = 0; i < doubleStars.Count; ++i)
                {
                    doubleStars[i].SetStarSlotActive(true);
                }

                for (int i = 0; i < starsFulfilled; ++i)
                {
                    doubleStars[i].SetActiveStarIndicatorActive(true);
                }

                for (int i = starsFulfilled; i < totalStarsCount; ++i)
                {
                    doubleStars[i].SetActiveStarIndicatorActive(false);
                }

                return;
            }

            if (totalStarsCount == 3)
            {
                //Set active only ones with the starsCount total
                for (int i = 0; i < tripleStars.Count; ++i)
                {
                    tripleStars[i].SetStarSlotActive(true);
                }

                for (int i = 0; i < starsFulfilled; ++i)
                {
                    tripleStars[i].SetActiveStarIndicatorActive(true);
                }
                for (int i = starsFulfilled; i < totalStarsCount; ++i)
                {
                    tripleStars[i].SetActiveStarIndicatorActive(false);
                }

                return;
            }
        }

        /// <summary>
        /// Formats whole seconds in short form; unlike most setters here, it needs timerText to be
        /// assigned.
        /// </summary>
        public void SetTimer(int time)
        {
            timerText.text = SimpleUI.TimeHelper.GetFormattedShortTime(time);
        }

        /// <summary>
        /// Returns without starting or storing anything when there is no timer object. delay is the
        /// time until the discard-soon window: with 30 s left and a window of 10 s it is 20 s. The
        /// coroutines start now only when the object is active in the hierarchy, since
        /// StartCoroutine cannot run on an inactive object; the delegate is stored either way.
        /// </summary>
        public void SetTimerCoroutine(HospitalCharacterInfo characterInfo)
        {
            if (timerObject == null)
            {
                return;
            }
            var delay = characterInfo.AutoDiscardTimeLeft - characterInfo.GetDiscardSoonTime();

            if (gameObject.activeInHierarchy)
            {
                StartTimerCoroutine(characterInfo);
                StartTimerIndicatorCoroutine(delay);
            }

            // The closure computes the delay again when it runs, so a later re-enable waits only
            // the time that remains.
            runTimerOnEnable = delegate
            {
                StartTimerCoroutine(characterInfo);
                StartTimerIndicatorCoroutine(characterInfo.AutoDiscardTimeLeft - characterInfo.GetDiscardSoonTime());
            };
        }

        private void StopTimerCoroutine()
        {
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
                timerCoroutine = null;
            }
        }

        /// <summary>
        /// With no timer text the loop is skipped, but the caller still starts the indicator
        /// coroutine.
        /// </summary>
        private void StartTimerCoroutine(HospitalCharacterInfo characterInfo)
        {
            if (timerText == null)
            {
                return;
            }

            StopTimerCoroutine();
            timerCoroutine = StartCoroutine(TimerCoroutine(characterInfo));

        }

        /// <summary>
        /// Rounds remaining time up, so 4.2 s shows as 5 and the display reads 0 only when time has
        /// run out. It rereads the shared info each second, so the display follows changes made
        /// elsewhere, and it ends by writing 0.
        /// </summary>
        private IEnumerator TimerCoroutine(HospitalCharacterInfo characterInfo)
        {
            while(characterInfo != null && characterInfo.AutoDiscardTimeLeft > 0)
            {
                SetTimer(Mathf.CeilToInt(characterInfo.AutoDiscardTimeLeft));
                yield return new WaitForSeconds(1);
            }
            SetTimer(0);
        }

        private void StopTimerIndicatorCoroutine()
        {
            if (timerIndicatorCoroutine != null)
            {
                StopCoroutine(timerIndicatorCoroutine);
                timerIndicatorCoroutine = null;
            }
        }

        private void StartTimerIndicatorCoroutine(float delay)
        {
            StopTimerIndicatorCoroutine();
            timerIndicatorCoroutine = StartCoroutine(TimerIndicatorCoroutine(delay));

        }

        /// <summary>
        /// A delay of zero or less means the customer is already in the discard-soon window, so the
        /// timer shows and the trigger fires at once. Needs timerAnimator to be assigned.
        /// </summary>
        private IEnumerator TimerIndicatorCoroutine(float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            SetTimerObjectActive(true);
            timerAnimator.SetTrigger(urgentTrigger);
            yield return null;
        }

        /// <summary>
        /// The delegate is cleared first so that a later OnEnable cannot restart a countdown the
        /// strategy has dropped; ClearPanel calls this before every new view.
        /// </summary>
        public void StopTimerCoroutines()
        {
            runTimerOnEnable = null;
            StopTimerCoroutine();
            StopTimerIndicatorCoroutine();
        }

        public GameObject GetCosmeticsReadyIndicatorObject()
        {
            return cosmeticsReadyIndicator.gameObject;
        }

        public Transform GetCustomerAvatarPivot()
        {
            return customerAvatarPivot;
        }
    }
}

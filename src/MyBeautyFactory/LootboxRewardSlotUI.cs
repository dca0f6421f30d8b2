/*
 * Lootbox reward slot widget: strategies set its icons, amount, reward type and medicine
 * reference, a coroutine fires the animator's reveal trigger after a delay, and SpawnGiftParticle
 * pays the reward out. SetRewardAniamationCoroutine starts the reveal now if the slot is active
 * and also stores it, so OnEnable reruns it on each re-enable. At most one reveal coroutine is
 * pending at a time, because every start and every skip stop the previous one first. Paying out
 * hides the gift wrapper and, depending on the stored reward type, launches a gift particle whose
 * callbacks credit GameState or adjust the storage counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using SimpleUI;

namespace MyBeautyFactory
{
    public class LootboxRewardSlotUI : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        TextMeshProUGUI amountText = default;

        [SerializeField]
        Image itemIcon = default;

        [SerializeField]
        GameObject diamondIcon = default;

        [SerializeField]
        GameObject coinIcon = default;

        [SerializeField]
        GameObject expIcon = default;

        [SerializeField]
        Animator animator = default;

        /// <summary>
        /// Wait before the reveal trigger when the slot is not first but follows a skip.
        /// </summary>
        [SerializeField]
        float delayAfterSkip = default;

        [SerializeField]
        GameObject giftWrapper = default;

        [SerializeField]
        Image bonusImage = default;

        [SerializeField]
        PointerDownUI pointerDownUI = default;

        /// <summary>
        /// Wait before the first slot's reveal; isFirst takes priority over afterSkiped.
        /// </summary>
        [SerializeField]
        float startDelay = 0.5f;

        /// <summary>
        /// Wait for every other reveal, neither first nor after a skip.
        /// </summary>
        [SerializeField]
        float delayInterval = 0.3f;

        private const string SHOW_REWARD_TRIGGER = "showReward";
        private const string SKIP_ANIMATION_REWARD_TRIGGER = "skip";

        /// <summary>
        /// Remembered by the setters so that SpawnGiftParticle can pay out later without the data
        /// object.
        /// </summary>
        private GiftRewardType giftRewardType;
        private int giftAmount;
        private MedicineRef medicineRef;

        /// <summary>
        /// Replayed by OnEnable with the arguments of the last SetRewardAniamationCoroutine call;
        /// it is null until that first call.
        /// </summary>
        private UnityAction runTimerOnEnable;
        /// <summary>
        /// Handle of the pending reveal, kept so it can be stopped; null when none is pending or
        /// after a stop.
        /// </summary>
        private Coroutine rewardAnimationCoroutine;

        #endregion

        #region Methods

        private void OnEnable()
        {
            // Deactivation ends coroutines, so re-enabling restarts the reveal from the start of
            // its delay, and fires the trigger again even if the reveal already ran.
            runTimerOnEnable?.Invoke();
        }

        public void SetGiftWrapperActive(bool setActive)
        {
            giftWrapper.SetActive(setActive);
        }

        public void SetGiftType(GiftRewardType giftRewardType)
        {
            this.giftRewardType = giftRewardType;
        }

        public void SetMedicineRef(MedicineRef medicineRef)
        {
            this.medicineRef = medicineRef;
        }

        public void SetItemIconActive(bool setActive)
        {
            itemIcon.gameObject.SetActive(setActive);
        }

        public void SetItemIcon(Sprite icon)
        {
            itemIcon.sprite = icon;
        }

        public void SetDiamondIconActive(bool setActive)
        {
            diamondIcon.SetActive(setActive);
        }

        public void SetCoinIconActive(bool setActive)
        {
            coinIcon.SetActive(setActive);
        }

        public void SetExpIconActive(bool setActive)
        {
            expIcon.SetActive(setActive);
        }

        public void SetAmountText(int amount)
        {
            // Stored as well as shown, because the payout uses this number as the gift amount.
            giftAmount = amount;
            amountText.text = amount.ToString();
        }

        public void SetBonusImageEnable(bool isOn)
        {
            bonusImage.gameObject.SetActive(isOn);
        }

        public void SetRewardAniamationCoroutine(bool isFirst, bool afterSkiped)
        {
            // StartCoroutine needs an active object, so an inactive slot only records the request
            // for OnEnable.
            if(gameObject.activeInHierarchy)
            {
                StartRewardAnimationCoroutine(isFirst, afterSkiped);
            }
            // Stored even after starting now, so a later disable and enable replays the same
            // reveal.
            runTimerOnEnable = () => StartRewardAnimationCoroutine(isFirst, afterSkiped);
        }

        public void SetOnPointerDown(UnityAction onPointerDown)
        {
            pointerDownUI.SetOnPointerDownAction(onPointerDown);
        }

        private void StopRewardAnimationCoroutine()
        {
            if (rewardAnimationCoroutine != null)
            {
                StopCoroutine(rewardAnimationCoroutine);
                // Cleared so that the next stop skips StopCoroutine.
                rewardAnimationCoroutine = null;
            }
        }

        private void StartRewardAnimationCoroutine(bool isFirst, bool afterSkiped)
        {
            // Stopping first keeps a repeated call from firing the reveal trigger twice.
            StopRewardAnimationCoroutine();
            rewardAnimationCoroutine = StartCoroutine(RewardAnimationCoroutine(isFirst, afterSkiped));
        }

        System.Collections.IEnumerator RewardAnimationCoroutine(bool isFirst, bool afterSkiped)
        {
            // isFirst wins, then afterSkiped; e.g. isFirst false and afterSkiped true waits
            // delayAfterSkip, and with the field initializers a first slot waits 0.5 s while an
            // ordinary later one waits 0.3 s.
            float delay = 0;
            if (isFirst)
            {
                delay = startDelay;
            }
            else if (afterSkiped)
            {
                delay = delayAfterSkip;
            }
            else
            {
                delay = delayInterval;
            }
            yield return new WaitForSeconds(delay);
            animator.SetTrigger(SHOW_REWARD_TRIGGER);
        }

        public void SkipRewardAnimation()
        {
            // The pending reveal is cancelled first so its trigger cannot fire after the skip
            // trigger; runTimerOnEnable is kept, so a later re-enable schedules the reveal again.
            StopRewardAnimationCoroutine();
            animator.SetTrigger(SKIP_ANIMATION_REWARD_TRIGGER);
        }

        public void SpawnGiftParticle(bool isShopAd = false)
        {
            // The wrapper is hidden for every reward type, including an item slot without a
            // medicine reference, which pays nothing.
            SetGiftWrapperActive(false);
            // The branch follows the type stored by SetGiftType. Coin and Diamond switch to their
            // ShopAd gift types when isShopAd is true, while the other branches ignore it.
            if (giftRewardType == GiftRewardType.Coin)
            {
                // Coin payout starts at the item icon; the first callback plays the reward sound,
                // and only the second adds giftAmount coins and refreshes the IAP shop's currency
                // display, so the balance does not change at this call.
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(isShopAd ? GiftType.ShopAdCoins : GiftType.Coin, itemIcon.gameObject, giftAmount, 0, 1.75f, Vector3.one, 
                    Vector3.one, null, 
                    () =>
                    {
                        SoundsController.Instance.PlayReward();
                    },
                    () =>
                    {
                        GameState.Get().UpdateCounter(ResourceType.Coin, giftAmount);
                        UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().RefreshCurrencyAmount();
                    });
            }
            else if (giftRewardType == GiftRewardType.Diamond)
            {
                // Same shape as the coin branch, but diamonds are credited in the second callback.
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(isShopAd ? GiftType.ShopAdDiamonds : GiftType.Diamond, itemIcon.gameObject, giftAmount, 0, 1.75f, Vector3.one, 
                    Vector3.one, null, 
                    () =>
                    {
                        SoundsController.Instance.PlayReward();
                    }, 
                    () =>
                    {
                        GameState.Get().UpdateCounter(ResourceType.Diamonds, giftAmount);
                        UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().RefreshCurrencyAmount();
                    });
            }
            else if (giftRewardType == GiftRewardType.Exp)
            {
                // Experience is credited in the second callback, and no shop refresh follows it.
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Exp, itemIcon.gameObject, giftAmount, 0, 1.75f, Vector3.one,
                    new Vector3(1f, 1f, 1f), null, 
                    () =>
                    {
                        SoundsController.Instance.PlayReward();
                    },
                    () =>
                    {
                        GameState.Get().UpdateCounter(ResourceType.Exp, giftAmount);
                    });
            }
            else if (giftRewardType == GiftRewardType.Voucher)
            {
                // Vouchers use the world-space particle, placed by converting the icon position
                // with Camera.main.ScreenToWorldPoint, and pass no callbacks, so nothing is
                // credited in this method.
                ReferenceHolder.Get().giftSystem.CreateGiftParticle(GiftType.Voucher, Camera.main.ScreenToWorldPoint(itemIcon.gameObject.transform.position), giftAmount, 0, 1.75f, Vector3.one, 
                    Vector3.one, itemIcon.sprite);
            }
            else
            {
                // Any other type is handled as an item; without a medicine reference the method
                // returns after hiding the wrapper.
                if (medicineRef == null)
                {
                    return;
                }

                // Computed once before the callbacks, so the add and the remove below use the same
                // tank-elixir flag.
                bool isTankElixir = medicineRef.IsMedicineForTankElixir();
                Hospital.MedicineDatabaseEntry resource = ResourcesHolder.Get().GetMedicineInfos(medicineRef);

                // Enhanced resources get a world-space particle with 1f instead of 1.75f as the
                // fifth argument, and no storage counter calls.
                if (resource is Hospital.EnhancedResourceInfo)
                {
                    ReferenceHolder.Get().giftSystem.CreateGiftParticle(GiftType.NonStoragableItem, Camera.main.ScreenToWorldPoint(itemIcon.gameObject.transform.position), giftAmount, 0, 1f, Vector3.one, 
                        Vector3.one, itemIcon.sprite);
                }
                else
                {
                    // AddManyLater here is paired with Remove in the second callback, using the
                    // same amount and flags, so the two calls must be changed together.
                    UIController.get.storageCounter.AddManyLater(giftAmount, isTankElixir, true);

                    ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Medicine, itemIcon.gameObject, giftAmount, 0, 1.75f, Vector3.one, 
                        new Vector3(1f, 1f, 1f), itemIcon.sprite, 
                        () =>
                        {
                            SoundsController.Instance.PlayReward();
                        },
                        () =>
                        {
                            UIController.get.storageCounter.Remove(giftAmount, isTankElixir, true);
                        });
                }
            }
        }

        #endregion
    }
}

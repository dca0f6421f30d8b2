/*
 * Runs the offer's state machine on top of the shared AdGuyOfferSynchronizer. A once-per-second
 * coroutine started by Initialize advances the offer timer while the offer is available and the
 * cooldown timer otherwise. It switches to OfferNotUsed when the window runs out unused and back
 * to Disabled once the cooldown has passed, and each tick it raises onAdAvailableToSee or
 * onAdDisabled. ShowRewardedAd ends the offer and starts the OfferUsed cooldown before the ad
 * plays, and the reward is granted only when AdsController raises onSuccessGiftAdWatch for this ad
 * type.
 */
using System.Collections.Generic;
using Hospital;
using MovementEffects;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

namespace Hospital.AdGuyModule
{
	public class AdGuyOfferController
	{
		public UnityAction onAdDisabled;
		public UnityAction onAdAvailableToSee;
		public UnityAction<bool> onRewardCollected;

	    private IEnumerator<float> checkCoroutine;

	    /// <summary>
	    /// Cached result of IsAdAvailable, kept between ticks.
	    /// </summary>
	    private bool isAdAvailable;

	    public AdGuyOfferController()
	    {
		}

	    public int UsedOfferCounter
	    {
		    get { return AdGuyOfferSynchronizer.Instance.UsedOfferCounter; }
		    private set{}
	    }
		
		public float CurrentCooldownTimer
		{
			get { return AdGuyOfferSynchronizer.Instance.CurrentCooldownTimer; }
			private set{}
		}
		
		public float CurrentOfferTimer
		{
			get { return AdGuyOfferSynchronizer.Instance.CurrentOfferTimer; }
			private set{}
		}
		
		/// <summary>
		/// Example: a cooldown of 600 and a timer of 150 give 450. In Disabled mode the cooldown
		/// value is 0, so this reads 0.
		/// </summary>
		public long TimeTillCooldownEnd
		{
			get { var coolDown = GetOfferCooldownValue();
				var timeTillCooldownEnd = Mathf.Clamp(coolDown - CurrentCooldownTimer, 0, long.MaxValue);
				return (long)timeTillCooldownEnd;
			}
			private set{}
		}
		
		/// <summary>
		/// Example: a total of 300 and a timer of 120 give 180. After ResetCurrentOfferTimer the
		/// timer is float.MaxValue, so this clamps to 0.
		/// </summary>
		public long TimeTillOfferEnd
		{
			get
			{
				var totalTime = GetOfferTotalTime();
				var timeTillOfferEnd = Mathf.Clamp(totalTime - CurrentOfferTimer, 0, long.MaxValue);
				return (long)timeTillOfferEnd;
			}
			private set{}
		}

		/// <summary>
		/// Initialize AdGuy ad availability detector
		/// </summary>
		public void Initialize(bool visitingMode)
		{
			// In visiting mode the cached availability is kept.
			if (!visitingMode)
			{
				isAdAvailable = false;
			}
			//Kill and clear old coroutine if exists 
			if (checkCoroutine != null)
			{
				Timing.KillCoroutine(checkCoroutine);
				checkCoroutine = null;
			}

			// A window that ran out while offline, once LoadFromString has added the time, goes
			// straight into the not-used cooldown.
			if (TimeTillOfferEnd == 0 && AdGuyOfferSynchronizer.Instance.CoolDownType == AdGuySaveData.CoolDownTypeEnum.Disabled)
			{
				AdGuyOfferSynchronizer.Instance.SetCooldownMode(AdGuySaveData.CoolDownTypeEnum.OfferNotUsed);
				isAdAvailable = false;
			}

			//Start new coroutine
			checkCoroutine = Timing.RunCoroutine(CheckAdAvailable());
			// Removing before adding keeps a single subscription when Initialize runs more than
			// once.
			AdsController.onSuccessGiftAdWatch -= RewardPlayer;
			AdsController.onSuccessGiftAdWatch += RewardPlayer;
		}

		
		/// <summary>
		/// Destroy detector, kill old couroutine
		/// </summary>
		public void OnDestroy()
		{
			AdsController.onSuccessGiftAdWatch -= RewardPlayer;
			onAdAvailableToSee = null;
			//Kill and clear coroutine if it exists
			if (checkCoroutine != null)
			{
				Timing.KillCoroutine(checkCoroutine);
				checkCoroutine = null;
			}
		}

		/// <summary>
		/// Show rewarded ad for AdGuyOffer and add reward to player
		/// </summary>
		public void ShowRewardedAd()
		{
			// The offer is ended and counted before the ad plays; the reward itself arrives only
			// through RewardPlayer.
			AdGuyOfferSynchronizer.Instance.SetCooldownMode(AdGuySaveData.CoolDownTypeEnum.OfferUsed);
			AdGuyOfferSynchronizer.Instance.ResetCurrentOfferTimer();
			AdGuyOfferSynchronizer.Instance.IncrementUsedOfferCounter();
			isAdAvailable = false;

			// Both the success and failure callbacks close the loader; a failure also logs the
			// exception.
			AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_adGuy, LoaderController.CloseLoader, (exception) =>
			{
				LoaderController.CloseLoader();
				Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", exception.Message, exception.StackTrace);
			});
		}

		public Sprite GetRewardSprite(out GiftRewardType rewardType)
		{
			if (AdGuyOfferSynchronizer.Instance.Reward != null)
			{
				rewardType = AdGuyOfferSynchronizer.Instance.Reward.rewardType;
				return AdGuyOfferSynchronizer.Instance.Reward.GetSprite();
			}

			rewardType = GiftRewardType.Default;
			return null;
		}

		public AdGuyOfferRewardRandomizer.AdGuyRewardType GetGiftRewardType()
		{
			return AdGuyOfferSynchronizer.Instance != null ? AdGuyOfferSynchronizer.Instance.RewardRandomizedType : AdGuyOfferRewardRandomizer.AdGuyRewardType.Default;
		}

		public int GetRewardAmount()
		{
			if (AdGuyOfferSynchronizer.Instance.Reward != null)
			{
				return AdGuyOfferSynchronizer.Instance.Reward.amount;
			}

			return 0;
		}

		/// <summary>
		/// The reward is read before CollectReward because CollectReward clears it. Listeners get
		/// onRewardCollected(true) right away, and onRewardCollected(false) later from the claim
		/// popup's callback. The storage counter's start amount is recorded before the reward
		/// changes storage.
		/// </summary>
		private void RewardPlayer(AdsController.AdType adType)
		{
			if (adType == AdsController.AdType.rewarded_ad_adGuy)
			{
				var reward = AdGuyOfferSynchronizer.Instance.Reward;
				if (UIController.get != null && UIController.get.storageCounter != null)
				{
					UIController.get.storageCounter.SetCounterStartAmount();
				}

				AdGuyOfferSynchronizer.Instance.CollectReward();

				if (reward != null)
				{
					var adGuyPopupRef = UIManager.onGetPanelReference(UiPanel.AdGuyPopup);
					if (adGuyPopupRef != null)
					{
						var adGuyPopup = adGuyPopupRef.GetComponent<AdGuyPopupInitializer>();
						if (adGuyPopup != null)
						{
							adGuyPopup.Initialize(MyBeautyFactory.AdGuyPopupType.claim,
								reward, () =>
								{
									if (onRewardCollected != null)
									{
										onRewardCollected(false);
									}
								});

							UIManager.onShowPanel(UiPanel.AdGuyPopup);
						}
					}
				}

				if (onRewardCollected != null)
				{
					onRewardCollected(true);
				}
			}
		}

	    /// <summary>
		/// Returns cool down time
		/// </summary>
		private long GetOfferCooldownValue()
		{
			// After the first used offer the counter is 1, so uses is 0. OfferNotUsed always
			// passes 0, and Disabled has no cooldown.
			long coolDown = 0;
			var uses = UsedOfferCounter - 1;
			switch (AdGuyOfferSynchronizer.Instance.CoolDownType)
			{
				case AdGuySaveData.CoolDownTypeEnum.OfferUsed:
					coolDown = AlgorithmHolder.GetOffferCoolDownWhenPreviousUsed(uses);
					break;
				case AdGuySaveData.CoolDownTypeEnum.OfferNotUsed:
					coolDown = AlgorithmHolder.GetOffferCoolDownWhenPreviousNotUsed(0);
					break;
				default:
					return 0;
			}

			return coolDown;
		}

		/// <summary>
		/// Returns offer total time
		/// </summary>
		private long GetOfferTotalTime()
		{
			return  AlgorithmHolder.GetOffferTime();
		}

		/// <summary>
		/// Returns true if ad available
		/// </summary>
		private bool IsAdAvailable()
		{
			//if offer window ran out unused, start the not-used cooldown
			if (isAdAvailable && TimeTillOfferEnd == 0 && AdGuyOfferSynchronizer.Instance.CoolDownType == AdGuySaveData.CoolDownTypeEnum.Disabled)
			{
				AdGuyOfferSynchronizer.Instance.SetCooldownMode(AdGuySaveData.CoolDownTypeEnum.OfferNotUsed);
				isAdAvailable = false;
			}

			//if cooldown isn't running and offer isn't complete
			if (!isAdAvailable && AdGuyOfferSynchronizer.Instance.CoolDownType == AdGuySaveData.CoolDownTypeEnum.Disabled && TimeTillOfferEnd > 0 && !VisitingController.Instance.IsVisiting)
			{
				isAdAvailable = true;
			}
			
			return isAdAvailable;
		}

        public void RandomizeReward()
        {
            var rewardType = AdGuyOfferRewardRandomizer.AdGuyRewardType.Default;
            var reward = AdGuyOfferRewardRandomizer.Get(out rewardType);
            if (reward != null)
            {
                AdGuyOfferSynchronizer.Instance.SetReward(reward, rewardType);
            }
		}

		/// <summary>
		/// Check if ad available 
		/// </summary>
		private IEnumerator<float> CheckAdAvailable()
		{
			while (true)
			{
				//if level is unlocked
				if (GameState.Get().actualLevel >= AlgorithmHolder.GetOfferUnlockLevel())
				{
					if (IsAdAvailable())
					{
						//if ad available
						if (AdsController.instance.IsAdOfferAvailable(AdsController.AdType.rewarded_ad_adGuy))
						{
							//if callback isn't null
							if (onAdAvailableToSee != null)
							{
								onAdAvailableToSee();
							}
						}
						else
						{
							//if callback isn't null
							if (onAdDisabled != null)
							{
								onAdDisabled();
							}
						}

						// The window keeps running even while the ad provider has no ad ready.
						AdGuyOfferSynchronizer.Instance.SetCurrentOfferTimer(1);
					}
					else
					{
						//if callback isn't null
						if (onAdDisabled != null)
						{
							onAdDisabled();
						}

						//if coolDown running
						if (AdGuyOfferSynchronizer.Instance.CoolDownType != AdGuySaveData.CoolDownTypeEnum.Disabled)
						{
							AdGuyOfferSynchronizer.Instance.SetCurrentCooldownTimer(1);
							// The comparison is strict, so a 600 cooldown ends on the tick where
							// the timer reaches 601. Disabled then zeroes the offer timer, and the
							// next tick opens the offer.
							if (AdGuyOfferSynchronizer.Instance.CurrentCooldownTimer > GetOfferCooldownValue())
							{
								AdGuyOfferSynchronizer.Instance.SetCooldownMode(AdGuySaveData.CoolDownTypeEnum.Disabled);
							}
						}
					}
				}

				// One tick per second, which makes both timers count seconds.
				yield return Timing.WaitForSeconds(1);
			}
		}
	}
}

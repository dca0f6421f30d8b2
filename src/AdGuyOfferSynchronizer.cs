/*
 * Holds the ad offer's state in one AdGuySaveData owned by a lazily created shared instance: the
 * offer and cooldown timers, how many offers were used, the cooldown mode and the pending reward
 * with its randomizer category. SaveToString writes six '@'-separated fields in a fixed order, and
 * LoadFromString reads them back by the same positions and then adds the offline time to whichever
 * timer is running. The offer controller moves the state between the active offer and cooldown
 * through the mutators, and CollectReward grants the pending reward and clears it.
 */
using System;
using System.Globalization;
using System.Text;
using Hospital;
using UnityEngine;

/// <summary>
/// Plain mutable state; the constructor's values (Disabled mode, zero timers and uses, no reward)
/// remain in effect when LoadFromString gets an empty save string.
/// </summary>
public class AdGuySaveData
{
    /// <summary>
    /// Disabled means the offer window is counting; the other two mean a cooldown is counting, and
    /// which one it is decides how the controller computes the cooldown length. Member names are
    /// saved as text, so renaming one makes older saves keep the current value on load.
    /// </summary>
    public enum CoolDownTypeEnum
    {
		Disabled, //cool down not works, when offer active
        OfferUsed, //cool down should be for ad used (ad shown and reward player)
		OfferNotUsed //cool down should be when ad denied (ad not shown for user or player not rewarded)
    }

    /// <summary>
    /// Both timers are advanced by one per tick of the controller's one-second loop and by the
    /// offline time passed to LoadFromString.
    /// </summary>
    public float currentCoolDownTimer;
    public float currentOfferTimer;
    public int usedOfferCounter;
    public CoolDownTypeEnum coolDownType;
    public GiftReward reward;
    public AdGuyOfferRewardRandomizer.AdGuyRewardType lastRewardRandomizedType;
    
    public AdGuySaveData()
    {
        currentCoolDownTimer = 0f;
        currentOfferTimer = 0f;
        usedOfferCounter = 0;
        coolDownType = CoolDownTypeEnum.Disabled;
        lastRewardRandomizedType = AdGuyOfferRewardRandomizer.AdGuyRewardType.Default;
        reward = null;
    }
}

public class AdGuyOfferSynchronizer
{
    private static AdGuyOfferSynchronizer instance;
    
    public float CurrentCooldownTimer
    {
        get { return data.currentCoolDownTimer; }
        private set { }
    }

    public float CurrentOfferTimer
    {
        get { return data.currentOfferTimer; }
        private set { }
    }

    public int UsedOfferCounter
    {
        get { return data.usedOfferCounter; }
        private set { }
    }
    
    public GiftReward Reward
    {
        get { return data.reward; }
        private set { }
    }

    public AdGuyOfferRewardRandomizer.AdGuyRewardType RewardRandomizedType
    {
        get { return data.lastRewardRandomizedType; }
        private set { }
    }

    /// <summary>
    /// Every property and mutator reads and writes this single object; the public properties only
    /// expose its fields.
    /// </summary>
    private AdGuySaveData data = new AdGuySaveData();

    public AdGuySaveData.CoolDownTypeEnum CoolDownType
    {
        get { return data.coolDownType; }
        private set { }
    }

    public static AdGuyOfferSynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdGuyOfferSynchronizer();
            }
            return instance;
        }
    }

    public string SaveToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(Checkers.CheckedAmount(data.usedOfferCounter, 0, int.MaxValue, "usedOfferCounter").ToString());
        builder.Append("@");
        builder.Append(Checkers.CheckedAmount(data.currentCoolDownTimer, 0, float.MaxValue, "currentCoolDownTimer").ToString(CultureInfo.InvariantCulture));
        builder.Append("@");
        builder.Append(Checkers.CheckedAmount(data.currentOfferTimer, 0, float.MaxValue, "currentOfferTimer").ToString(CultureInfo.InvariantCulture));
        builder.Append("@");
        builder.Append(data.coolDownType.ToString());
        builder.Append("@");
        builder.Append(data.lastRewardRandomizedType.ToString());
        builder.Append("@");
        //save reward for user
        builder.Append(SaveReward(data.reward));

        return builder.ToString();
	}

    /// <summary>
    /// Fields are read by position: 0 counter, 1 cooldown timer, 2 offer timer, 3 cooldown mode, 4
    /// reward category, 5 reward. A null or empty string leaves the current data unchanged.
    /// </summary>
    public void LoadFromString(string saveString, int timePassed, bool visitingMode)
    {
            //no save data
            if (!String.IsNullOrEmpty(saveString))
            {
                string[] parameters = saveString.Split(new char[] { '@' });
                data.usedOfferCounter = Int32.Parse(parameters[0]);
                data.currentCoolDownTimer = Single.Parse(parameters[1], CultureInfo.InvariantCulture);
                data.currentOfferTimer = Single.Parse(parameters[2], CultureInfo.InvariantCulture);

			// Enum.IsDefined with a string needs an exact member name, so unknown text keeps the
			// current value instead of reaching Enum.Parse and throwing.
			if (Enum.IsDefined(typeof(AdGuySaveData.CoolDownTypeEnum), parameters[3]))
			{
				data.coolDownType = (AdGuySaveData.CoolDownTypeEnum)Enum.Parse(typeof(AdGuySaveData.CoolDownTypeEnum),
					parameters[3]);
			}

			if (Enum.IsDefined(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), parameters[4]))
			{
				data.lastRewardRandomizedType =
					(AdGuyOfferRewardRandomizer.AdGuyRewardType)
						Enum.Parse(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), parameters[4]);
			}

			// May be null when the stored reward text yields no reward.
			data.reward = LoadReward(parameters[5]);
                
                //if level is unlocked
                if (GameState.Get().actualLevel >= AlgorithmHolder.GetOfferUnlockLevel())
                {
                    // Offline time goes to exactly one timer: with Disabled mode and an offer
                    // timer of 100, 30 seconds away gives 130; in either cooldown mode the
                    // cooldown timer grows instead. Below the unlock level neither timer moves.
                    if (data.coolDownType == AdGuySaveData.CoolDownTypeEnum.Disabled)
                    {
                        //if there is offer currently
                        data.currentOfferTimer += timePassed;
                    }
                    else
                    {
                        //if we are in cool down
                        data.currentCoolDownTimer += timePassed;
                    }
                }
            }
        
    }

    /// <summary>
    /// Always restarts the cooldown count from 0. The offer timer is zeroed only when switching to
    /// Disabled, which opens a fresh offer window; entering a cooldown leaves it as it was.
    /// </summary>
    public void SetCooldownMode(AdGuySaveData.CoolDownTypeEnum coolDownType)
    {
        data.currentCoolDownTimer = 0;
        data.coolDownType = coolDownType;
        if (coolDownType == AdGuySaveData.CoolDownTypeEnum.Disabled)
        {
            data.currentOfferTimer = 0;
        }
    }

    /// <summary>
    /// float.MaxValue makes the controller's remaining offer time clamp to 0, so the window counts
    /// as over until SetCooldownMode(Disabled) zeroes it again.
    /// </summary>
    public void ResetCurrentOfferTimer()
    {
        data.currentOfferTimer = Single.MaxValue;
    }
    
    /// <summary>
    /// Adds to the timer rather than assigning it.
    /// </summary>
    public void SetCurrentCooldownTimer(float incrementValue)
    {
        data.currentCoolDownTimer += incrementValue;
    }

    public void SetCurrentOfferTimer(float incrementValue)
    {
        data.currentOfferTimer += incrementValue;
    }

    public void IncrementUsedOfferCounter()
    {
        data.usedOfferCounter++;
    }

	/// <summary>
	/// Reward and category are stored, saved and cleared together.
	/// </summary>
	public void SetReward(GiftReward reward, AdGuyOfferRewardRandomizer.AdGuyRewardType rewardRandomizedType)
	{
		data.reward = reward;
        data.lastRewardRandomizedType = rewardRandomizedType;
	}

	/// <summary>
	/// Grants the reward, then reports analytics only for enhanced medicine or voucher rewards.
	/// Reward and category are cleared afterwards even when no reward was pending.
	/// </summary>
	public void CollectReward()
    {
        if (data.reward != null)
        {
            data.reward.CollectReward();
            if (data.reward.GetRewardMedicineRef() != null && data.reward.GetRewardMedicineRef().type == MedicineType.Enhanced)
            {
                AnalyticsController.instance.ReportEconomyEvent(EconomyItem.enhancement, ResourcesHolder.Get().GetMedicineInfos(data.reward.GetRewardMedicineRef()).name , data.reward.amount, TransactionVector.IN, EconomyCurrency.Reward, EconomySource.reward_ad);
            }else
            if(data.reward.rewardType == GiftRewardType.Voucher)
            {
                AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher, "voucher", data.reward.amount, TransactionVector.IN, EconomyCurrency.Reward, EconomySource.reward_ad);
            }
        }

        data.lastRewardRandomizedType = AdGuyOfferRewardRandomizer.AdGuyRewardType.Default;
        data.reward = null;
    }
    
    
    
    /// <summary>
    /// Converts the reward into a resource model and serializes it; LoadReward reverses this.
    /// </summary>
    private string SaveReward(GiftReward reward)
    {
        ResourcesSimpleParser parser = new ResourcesSimpleParser();
        BaseResourceModel adapter = parser.ConvertToSingle(reward);
        string saveString = parser.SaveSingle(adapter);
        return saveString;
    }

	/// <summary>
	/// Inside this method, data is the string parameter, not the save-data field. Returns the first
	/// reward of the parsed model, or null when parsing gives nothing or an empty list.
	/// </summary>
	private GiftReward LoadReward(string data)
    {
        ResourcesSimpleParser parser = new ResourcesSimpleParser();
        var reward = parser.ParseSingle(data);

        if (reward != null)
        {
            var rewards = reward.Rewards();
            if (rewards != null && rewards.Count > 0)
            {
                return rewards[0];
            }
        }

        return null;

    }
}

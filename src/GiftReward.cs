using System;
using SimpleUI;
using UnityEngine;

/// <summary>
/// One reward of a box, a wave, a daily gift or an offer: a kind, an amount and whether it was
/// already given. Collect puts it into GameState once (a reward restored from a save as collected
/// is never given again); RunCollectAnimation only flies its particle to the HUD and lets the
/// shown counter catch up when the particle lands. Two rewards are equal when they give the same
/// thing, whatever their amounts, so equal rewards can be merged with OverrideAmount.
/// </summary>
[Serializable]
public abstract class GiftReward
{
    private const float PARTICLE_FLY_TIME = 1.75f;

    public int amount;
    public GiftRewardType rewardType;
    public bool hasBeenCollected;

    /// <summary>
    /// Source booked in GameState when the reward is collected.
    /// </summary>
    public EconomySource EconomySource { get; set; }

    protected GiftReward(GiftRewardType rewardType, int amount)
    {
        this.rewardType = rewardType;
        this.amount = amount;
        EconomySource = EconomySource.GiftReward;
    }

    /// <summary>
    /// The item given, for item rewards; null for coins, diamonds and vouchers.
    /// </summary>
    public virtual MedicineRef GetRewardMedicineRef()
    {
        return null;
    }

    public abstract Sprite GetSprite();

    /// <summary>
    /// Localization key of the reward's name.
    /// </summary>
    public abstract string GetName();

    /// <summary>
    /// Puts the reward into GameState; the shown counters are left to RunCollectAnimation.
    /// </summary>
    protected abstract void AddToGameState();

    public void OverrideAmount(int newAmount)
    {
        amount = newAmount;
    }

    /// <summary>
    /// Gives the reward unless it has been given already.
    /// </summary>
    public void Collect()
    {
        if (hasBeenCollected)
        {
            return;
        }

        CollectReward();
    }

    /// <summary>
    /// Gives the reward and marks it given. A second call gives nothing.
    /// </summary>
    public void CollectReward()
    {
        if (hasBeenCollected)
        {
            Debug.LogWarning("GiftReward " + rewardType + " x" + amount + " was already collected.");
            return;
        }

        if (amount > 0)
        {
            AddToGameState();
        }

        hasBeenCollected = true;
    }

    /// <summary>
    /// Flies the reward's particle from the screen centre to the HUD. When it lands the shown
    /// coin, diamond or experience counter catches up with the amount.
    /// </summary>
    public void RunCollectAnimation()
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || holder.giftSystem == null || amount <= 0)
        {
            UpdateShownCounter();
            return;
        }

        int shownAmount = amount;
        GiftType particleType = GetParticleType();
        holder.giftSystem.CreateGiftParticleUI(particleType, Vector3.zero, shownAmount, 0f, PARTICLE_FLY_TIME,
            Vector3.one, Vector3.one, GetSprite(), null, UpdateShownCounter);
    }

    private void UpdateShownCounter()
    {
        switch (rewardType)
        {
            case GiftRewardType.Coin:
                GameState.Get().UpdateCounter(ResourceType.Coin, amount);
                break;
            case GiftRewardType.Diamond:
                GameState.Get().UpdateCounter(ResourceType.Diamonds, amount);
                break;
            case GiftRewardType.Voucher:
                GameState.Get().UpdateCounter(ResourceType.Voucher, amount);
                break;
            case GiftRewardType.Exp:
                GameState.Get().UpdateCounter(ResourceType.Exp, amount);
                break;
        }
    }

    private GiftType GetParticleType()
    {
        switch (rewardType)
        {
            case GiftRewardType.Coin:
                return GiftType.Coin;
            case GiftRewardType.Diamond:
                return GiftType.Diamond;
            case GiftRewardType.Voucher:
                return GiftType.Voucher;
            case GiftRewardType.Exp:
                return GiftType.Exp;
            case GiftRewardType.Mixture:
                return GiftType.Medicine;
            default:
                return GiftType.Default;
        }
    }

    public override bool Equals(object obj)
    {
        GiftReward other = obj as GiftReward;
        if (other == null || other.rewardType != rewardType)
        {
            return false;
        }

        MedicineRef medicine = GetRewardMedicineRef();
        MedicineRef otherMedicine = other.GetRewardMedicineRef();
        if ((object)medicine == null || (object)otherMedicine == null)
        {
            return (object)medicine == null && (object)otherMedicine == null;
        }

        return medicine.Equals(otherMedicine);
    }

    public override int GetHashCode()
    {
        MedicineRef medicine = GetRewardMedicineRef();
        return ((int)rewardType * 397) ^ ((object)medicine != null ? medicine.GetHashCode() : 0);
    }
}

/*
 * Resource model for a medicine reward: it keeps the amount, medicine reference and collected
 * flag, and Rewards returns a one-element list with a GiftRewardMixture that carries the collected
 * flag.
 */
using System.Collections.Generic;


public class MedicineSimpleResourceModel : BaseResourceModel
{
    public readonly int amount;
    public readonly MedicineRef med;
    public readonly bool collected;
    
    
    public MedicineSimpleResourceModel(BaseResourceModel.Resource resourceType, bool collected, int amount, MedicineRef med) : base(resourceType)
    {
        this.amount = amount;
        this.med = med;
        this.collected = collected;
    }

	private GiftReward CreateItem()
	{
        return new GiftRewardMixture(amount, med);
	}

	public override List<GiftReward> Rewards()
	{
        List<GiftReward> rewards = new List<GiftReward>();
        var reward = CreateItem();
        reward.hasBeenCollected = collected;
        if (reward != null)
        {
            rewards.Add(reward);
        }

        return rewards;
    }
}

/*
 * Resource model for coin or diamond rewards: Rewards builds a GiftRewardCoin or GiftRewardDiamond
 * from resourceType and amount and returns it in a one-element list.
 */
using System.Collections.Generic;

public class SimpleResourceModel : BaseResourceModel
{
    public readonly int amount;
    public readonly bool collected;
    
    
    public SimpleResourceModel(BaseResourceModel.Resource resourceType, int amount, bool collected) : base(resourceType)
    {
        this.amount = amount;
        this.collected = collected;
    }

    //coin or diamond
	private GiftReward CreateItem()
	{
		switch (resourceType)
        {
            case Resource.Coin:
                return new GiftRewardCoin(this.amount);
            case Resource.Diamond:
                return new GiftRewardDiamond(this.amount);
            // Any other resource type yields no reward, so Rewards returns an empty list.
            default:
                return null;
        }
	}

	public override List<GiftReward> Rewards()
	{
        List<GiftReward> rewards = new List<GiftReward>();
        var reward = CreateItem();
        if(reward != null)
        {
            // The stored collected flag is copied onto the rebuilt reward.
            reward.hasBeenCollected = collected;
            rewards.Add(reward);
        }

        return rewards;
    }
}

/*
 * Base for daily quest rewards: stores a type tag and an amount, and Collect does nothing unless a
 * subclass overrides it.
 */
using System;

[Serializable]
public abstract class DailyQuestReward
{
    internal DailyQuestRewardType rewardType;
    internal int amount;

    internal DailyQuestReward(int amount)
    {
        this.amount = amount;
    }
    public virtual void Collect(){ }
}

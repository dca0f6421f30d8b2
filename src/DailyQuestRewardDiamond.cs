/// <summary>
/// A diamond reward whose Collect adds its amount of diamonds to GameState, tagged as a daily quest
/// reward.
/// </summary>
public class DailyQuestRewardDiamond : DailyQuestReward
{
    public DailyQuestRewardDiamond(int amount) : base(amount) 
    {
        rewardType = DailyQuestRewardType.Diamond;
    }

    public override void Collect()
    {
        GameState.Get().AddDiamonds(amount, EconomySource.DailyQuestReward);
    }
}

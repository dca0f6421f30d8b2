/// <summary>
/// A coin reward whose Collect adds its amount as coins to GameState, tagged as a daily quest
/// reward.
/// </summary>
public class DailyQuestRewardCoin : DailyQuestReward
{
    public DailyQuestRewardCoin(int amount) : base(amount) 
    {
        rewardType = DailyQuestRewardType.Coin;
    }

    public override void Collect()
    {
        GameState.Get().AddCoins(amount,EconomySource.DailyQuestReward);
    }
}

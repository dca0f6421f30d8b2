/// <summary>
/// What a quest reward gives: coins, diamonds or a medicine.
/// </summary>
public enum DailyQuestRewardType
{
    Coin,
    Diamond,
    Medicine
}

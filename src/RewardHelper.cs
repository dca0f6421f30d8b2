/// <summary>
/// Maps a box asset type to the economy source used for analytics. The three concierge tiers give
/// concierge_order, Service2 and Service3 give reward_premium_client, and Story or any other type
/// gives reward_story.
/// </summary>
public class RewardHelper
{
    public static EconomySource GetProperEconomySource(BoxAssetsDatabase.BoxAssetsType boxAssetsType)
    {
        switch (boxAssetsType)
        {
            case BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier1:
            case BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier2:
            case BoxAssetsDatabase.BoxAssetsType.ConciergeBoxTier3:
                return EconomySource.concierge_order;

            case BoxAssetsDatabase.BoxAssetsType.Service2:
            case BoxAssetsDatabase.BoxAssetsType.Service3:
                return EconomySource.reward_premium_client;

            case BoxAssetsDatabase.BoxAssetsType.Story:
                return EconomySource.reward_story;

            default:
                return EconomySource.reward_story;
        }
    }
}

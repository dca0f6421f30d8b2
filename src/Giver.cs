/*
 * Ties a gift record to a save ID, exposing the gift's ID and thank-you flag alongside a reward
 * field.
 */
using Hospital;
using Newtonsoft.Json;

public class Giver : BaseUserModel
{
    private GiftModel giftModel;
    public GiftReward reward;
    public Giver(string SaveID, GiftModel giftModel) : base(SaveID)
    {
        this.giftModel = giftModel;
    }

    public string GetGiftId()
    {
        return giftModel.ID;
    }

    public bool IsThankYouGift()
    {
        return giftModel.IsThankYouGift;
    }
}

using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// A gift waiting in a player's mailbox: stored under the receiver's save (SaveID), one row per
    /// gift (ID), signed with the sender's save. A thank-you gift answers a gift received.
    /// </summary>
    [DynamoDBTable("Gifts")]
    public class GiftModel
    {
        [DynamoDBHashKey]
        public string SaveID;

        [DynamoDBRangeKey]
        public string ID;

        [DynamoDBProperty]
        public string SenderSaveID;

        [DynamoDBProperty]
        public bool IsThankYouGift;

        /// <summary>
        /// When the gift was sent (Unix seconds).
        /// </summary>
        [DynamoDBProperty]
        public long Timestamp;
    }
}

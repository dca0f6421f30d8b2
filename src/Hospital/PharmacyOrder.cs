using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// One offer on a market stall: an amount of one item for a price in coins. pricePerUnit holds
    /// the price of the whole lot (the analytics divide it by the amount). A player's offers are rows
    /// of PharmacyOrdersStandard, or of PharmacyOrdersAdvertised while advertised, keyed by the
    /// owner's save id (UserID) and the offer id (ID). The flags without a DynamoDB attribute only
    /// describe where this copy was read and how it is shown, and are never stored.
    /// </summary>
    public class PharmacyOrder
    {
        /// <summary>
        /// Save id of the player who sells the offer.
        /// </summary>
        [DynamoDBHashKey]
        public string UserID;

        [DynamoDBRangeKey]
        public string ID;

        /// <summary>
        /// Server time (seconds) the offer runs to: the end of the advert for an advertised offer,
        /// the moment Dr Wise buys it for a standard one that found no buyer.
        /// </summary>
        [DynamoDBProperty]
        public long expirationDate;

        /// <summary>
        /// The level at which the item unlocks; only players of that level or above see the offer
        /// on the global market.
        /// </summary>
        [DynamoDBProperty]
        public int requiredLevel;

        [DynamoDBProperty(typeof(MedicineRefConverter))]
        public MedicineRef medicine;

        [DynamoDBProperty]
        public int amount;

        [DynamoDBProperty]
        public int pricePerUnit;

        [DynamoDBProperty]
        public bool bought;

        /// <summary>
        /// Bought by Dr Wise rather than by a player.
        /// </summary>
        [DynamoDBProperty]
        public bool bougthBuyWise;

        [DynamoDBProperty]
        public string buyerSaveID;

        /// <summary>
        /// Place of the offer on its stall, in the order the offers were put up.
        /// </summary>
        [DynamoDBProperty]
        public int sortOrder;

        /// <summary>
        /// Token of the purchase that took the offer: a buyer writes his own and owns the purchase
        /// only when the row still carries it when read back.
        /// </summary>
        [DynamoDBProperty]
        public string UUID;

        public bool isFriendOffer;

        /// <summary>
        /// Read from the stall of the player being visited.
        /// </summary>
        public bool isVisited;

        /// <summary>
        /// Made on this device (Dr Wise's stall) and kept in no table; it cannot be edited.
        /// </summary>
        public bool isLocalOffer;

        public bool runSpawnAnim;

        public bool runDescentAnim;

        /// <summary>
        /// Public saves of the seller and of the buyer, once read, for their names and levels.
        /// </summary>
        public PublicSaveModel ownerUser;

        public PublicSaveModel buyerUser;

        public PharmacyOrder()
        {
        }

        /// <summary>
        /// Whether the offer's time is over (see expirationDate).
        /// </summary>
        public bool IsExpired()
        {
            return ServerTime.getTime() >= expirationDate;
        }

        /// <summary>
        /// Reads the string form of any order kind: Dr Wise's orders have five fields, advertised
        /// orders six to eight.
        /// </summary>
        public static PharmacyOrder Parse(string str)
        {
            if (str.Split('!').Length == 5)
            {
                return WiseOrder.Parse(str);
            }
            return PharmacyOrderAdvertised.Parse(str);
        }
    }
}

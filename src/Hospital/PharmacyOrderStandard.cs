/*
 * Maps rows of the DynamoDB PharmacyOrdersStandard table on top of PharmacyOrder, and can turn an
 * order into the advertised type by copying its members.
 */
using Amazon.DynamoDBv2.DataModel;
using IsoEngine;

namespace Hospital {
    [DynamoDBTable("PharmacyOrdersStandard")]
    public class PharmacyOrderStandard : PharmacyOrder {
        

        public PharmacyOrderStandard(long expiration) {
            expirationDate = expiration;
        }

        public PharmacyOrderStandard() {
        }

        /// <summary>
        /// Copies the listed members one by one into a new PharmacyOrderAdvertised. Any
        /// PharmacyOrder member not in this list keeps the value a new object starts with, so a
        /// member added to PharmacyOrder carries over only if it is added here.
        /// </summary>
        public PharmacyOrderAdvertised ToAdvertised() {
            return new PharmacyOrderAdvertised() {
                isFriendOffer = isFriendOffer,
                isVisited = isVisited,
                UserID = UserID,
                expirationDate = expirationDate,
                ID = ID,
                requiredLevel = requiredLevel,
                medicine = medicine,
                amount = amount,
                pricePerUnit = pricePerUnit,
                bought = bought,
                bougthBuyWise = bougthBuyWise,
                buyerSaveID = buyerSaveID,
                sortOrder = sortOrder,
                UUID = UUID,
                isLocalOffer = isLocalOffer,
                runSpawnAnim = runSpawnAnim,
                runDescentAnim = runDescentAnim,
                ownerUser = ownerUser,
                buyerUser = buyerUser
            };
        }

    }

}

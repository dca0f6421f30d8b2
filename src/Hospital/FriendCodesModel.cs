/*
 * Maps FriendCodes rows, looking up a SaveID by its code hash key.
 */
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    [DynamoDBTable("FriendCodes")]
    public class FriendCodesModel
    {
        [DynamoDBHashKey]
        public string code;
        [DynamoDBProperty]
        public string SaveID;
    }
}

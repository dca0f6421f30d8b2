/*
 * Maps FollowingList2 rows, hashed on MeSaveID and ranged on SaveID, one row per pair.
 */
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    [DynamoDBTable("FollowingList2")]
    public class FollowingModel
    {
        [DynamoDBHashKey]
        public string MeSaveID;
        [DynamoDBRangeKey]
        public string SaveID;
    }
}

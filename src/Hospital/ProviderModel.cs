/*
 * Maps Providers rows linking a ProviderID to a SaveID; Level defaults to 1, and GetProvider
 * overwrites it from the public save.
 */
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    [DynamoDBTable("Providers")]
    public class ProviderModel
    {
        [DynamoDBHashKey]
        public string ProviderID;
        [DynamoDBProperty]
        public string SaveID;
        [DynamoDBProperty]
        public int Level = 1;
    }
}

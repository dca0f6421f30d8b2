// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBHashKeyAttribute (AWS SDK for Unity): marks the partition key.
namespace Amazon.DynamoDBv2.DataModel
{
    public sealed class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute
    {
        public DynamoDBHashKeyAttribute()
        {
        }

        public DynamoDBHashKeyAttribute(string attributeName) : base(attributeName)
        {
        }
    }
}

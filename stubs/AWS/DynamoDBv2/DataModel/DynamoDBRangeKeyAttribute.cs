// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBRangeKeyAttribute (AWS SDK for Unity): marks the sort key.
namespace Amazon.DynamoDBv2.DataModel
{
    public sealed class DynamoDBRangeKeyAttribute : DynamoDBPropertyAttribute
    {
        public DynamoDBRangeKeyAttribute()
        {
        }

        public DynamoDBRangeKeyAttribute(string attributeName) : base(attributeName)
        {
        }
    }
}

// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBOperationConfig (AWS SDK for Unity): settings of one operation.
namespace Amazon.DynamoDBv2.DataModel
{
    public class DynamoDBOperationConfig
    {
        public string IndexName { get; set; }
    }
}

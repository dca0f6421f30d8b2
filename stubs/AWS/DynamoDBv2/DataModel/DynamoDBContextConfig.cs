// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBContextConfig (AWS SDK for Unity): settings of a context.
namespace Amazon.DynamoDBv2.DataModel
{
    public class DynamoDBContextConfig
    {
        public DynamoDBEntryConversion Conversion { get; set; }
    }
}

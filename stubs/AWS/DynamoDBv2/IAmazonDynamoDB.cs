// Stand-in for Amazon.DynamoDBv2.IAmazonDynamoDB (AWS SDK for Unity): the client a DynamoDBContext is built on.
namespace Amazon.DynamoDBv2
{
    public interface IAmazonDynamoDB
    {
    }
}

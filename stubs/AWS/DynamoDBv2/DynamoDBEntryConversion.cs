// Stand-in for Amazon.DynamoDBv2.DynamoDBEntryConversion (AWS SDK for Unity): the conversion schema a context is set to.
namespace Amazon.DynamoDBv2
{
    public sealed class DynamoDBEntryConversion
    {
        public static readonly DynamoDBEntryConversion V2 = new DynamoDBEntryConversion();

        DynamoDBEntryConversion()
        {
        }
    }
}

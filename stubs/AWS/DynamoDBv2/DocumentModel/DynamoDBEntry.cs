// Stand-in for Amazon.DynamoDBv2.DocumentModel.DynamoDBEntry (AWS SDK for Unity): base of a stored attribute value.
namespace Amazon.DynamoDBv2.DocumentModel
{
    public abstract class DynamoDBEntry
    {
        public static implicit operator DynamoDBEntry(string data)
        {
            return new Primitive(data);
        }
    }
}

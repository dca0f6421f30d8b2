// Stand-in for Amazon.DynamoDBv2.DataModel.IPropertyConverter (AWS SDK for Unity): custom conversion of one stored member.
using Amazon.DynamoDBv2.DocumentModel;

namespace Amazon.DynamoDBv2.DataModel
{
    public interface IPropertyConverter
    {
        DynamoDBEntry ToEntry(object value);

        object FromEntry(DynamoDBEntry entry);
    }
}

// Stand-in for Amazon.DynamoDBv2.DocumentModel.Primitive (AWS SDK for Unity): a scalar attribute value.
namespace Amazon.DynamoDBv2.DocumentModel
{
    public class Primitive : DynamoDBEntry
    {
        /// <summary>An empty value (Value null).</summary>
        public Primitive()
        {
        }

        public Primitive(string value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}

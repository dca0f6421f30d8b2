// Stand-in for Amazon.DynamoDBv2.DocumentModel.Expression (AWS SDK for Unity): a condition with its name and value placeholders.
using System.Collections.Generic;

namespace Amazon.DynamoDBv2.DocumentModel
{
    public class Expression
    {
        public Expression()
        {
            ExpressionAttributeNames = new Dictionary<string, string>();
            ExpressionAttributeValues = new Dictionary<string, DynamoDBEntry>();
        }

        public string ExpressionStatement { get; set; }

        public Dictionary<string, string> ExpressionAttributeNames { get; set; }

        public Dictionary<string, DynamoDBEntry> ExpressionAttributeValues { get; set; }
    }
}

// Stand-in for Amazon.DynamoDBv2.DocumentModel.QueryOperationConfig (AWS SDK for Unity): what a query asks for.
namespace Amazon.DynamoDBv2.DocumentModel
{
    public class QueryOperationConfig
    {
        public string IndexName { get; set; }

        public Expression KeyExpression { get; set; }

        /// <summary>Items per page; 0 for no limit.</summary>
        public int Limit { get; set; }

        /// <summary>True to read the sort key from high to low.</summary>
        public bool BackwardSearch { get; set; }
    }
}

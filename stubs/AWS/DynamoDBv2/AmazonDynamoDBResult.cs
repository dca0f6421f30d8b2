// Stand-in for Amazon.DynamoDBv2.AmazonDynamoDBResult (AWS SDK for Unity): the answer handed to a DynamoDB callback without a value.
using System;

namespace Amazon.DynamoDBv2
{
    public delegate void AmazonDynamoDBCallback(AmazonDynamoDBResult result);

    public class AmazonDynamoDBResult
    {
        public AmazonDynamoDBResult(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>Null on success.</summary>
        public Exception Exception { get; private set; }
    }
}

// Stand-in for Amazon.DynamoDBv2.AmazonDynamoDBResult<T> (AWS SDK for Unity): the answer handed to a DynamoDB callback with a value.
using System;

namespace Amazon.DynamoDBv2
{
    public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

    public class AmazonDynamoDBResult<T>
    {
        public AmazonDynamoDBResult(T result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public T Result { get; private set; }

        /// <summary>Null on success.</summary>
        public Exception Exception { get; private set; }
    }
}

// Stand-in for Amazon.DynamoDBv2.AmazonDynamoDBClient (AWS SDK for Unity): no service is reached; the context keeps tables in files.
using System;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2
{
    public class AmazonDynamoDBClient : IAmazonDynamoDB
    {
        public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (region == null)
            {
                throw new ArgumentNullException("region");
            }
        }
    }
}

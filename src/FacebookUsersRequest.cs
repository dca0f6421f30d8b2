/*
 * Maps DynamoDB FacebookPlayers rows: FacebookID is the hash key and SaveID is stored with it.
 */
using Amazon.DynamoDBv2.DataModel;

[DynamoDBTable("FacebookPlayers")]
public class FacebookUsersRequest {
    public FacebookUsersRequest() {
    }

    [DynamoDBHashKey]
    public string FacebookID;
    [DynamoDBProperty]
    public string SaveID;
}

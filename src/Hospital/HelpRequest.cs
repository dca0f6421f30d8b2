/*
 * Maps DynamoDB HelpRequest rows keyed by UserID and PlaceID, recording whether help was given and
 * by whom.
 */
using UnityEngine;
using IsoEngine;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital {
    [DynamoDBTable("HelpRequest")]
    public class HelpRequest {

        [DynamoDBHashKey]
        public string UserID;
        [DynamoDBRangeKey]
        public string PlaceID;

        [DynamoDBProperty]
        public bool helped;
        [DynamoDBProperty]
        public string ByWhom;

        public PublicSaveModel user;
    }
}

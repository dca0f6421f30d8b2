/*
 * Maps DynamoDB PackageHelpRequest rows, one per UserID, recording a box and whether it was helped
 * and by whom.
 */
using UnityEngine;
using IsoEngine;
using Amazon.DynamoDBv2.DataModel;
using System.Runtime.Serialization.Json;

namespace Hospital {
    [DynamoDBTable("PackageHelpRequest")]
    class PackageHelpRequest : CacheManager.IGetPublicSave {

        [DynamoDBHashKey]
        public string UserID;

        [DynamoDBProperty]
        public bool helped;
        [DynamoDBProperty]
        public string ByWhom;


        [DynamoDBProperty]
        public string BoxID;

        /// <summary>
        /// Gives CacheManager ByWhom rather than the hash key UserID as the save id, so the result
        /// is null until ByWhom is set.
        /// </summary>
        public string GetSaveID() {
            return ByWhom;
        }
    }
}

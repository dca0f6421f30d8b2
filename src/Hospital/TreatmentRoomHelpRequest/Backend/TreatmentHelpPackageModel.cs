using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital.TreatmentRoomHelpRequest.Backend
{
    /// <summary>
    /// The stored form of a treatment help request: one row per player (SaveID) and patient
    /// (PatientID); the medicines asked for are kept as "medicine,amount;" text.
    /// </summary>
    [DynamoDBTable("TreatmentHelpPackages")]
    public class TreatmentHelpPackageModel
    {
        [DynamoDBHashKey]
        public string SaveID;

        [DynamoDBRangeKey]
        public long PatientID;

        [DynamoDBProperty]
        public string UnparsedMedicinesGoals;

        /// <summary>
        /// The friends asked for help.
        /// </summary>
        [DynamoDBProperty]
        public List<string> FriendsIds;

        public string toString()
        {
            return "TreatmentHelpPackageModel { SaveID: " + SaveID + ", PatientID: " + PatientID + ", Goals: " + UnparsedMedicinesGoals
                + ", Friends: " + (FriendsIds != null ? string.Join(",", FriendsIds) : "none") + " }";
        }
    }
}

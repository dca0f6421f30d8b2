using Amazon.DynamoDBv2.DataModel;

namespace Hospital.TreatmentRoomHelpRequest.Backend
{
    /// <summary>
    /// The stored form of a donation to a treatment help request: one row per receiving player
    /// (SaveID) and donation (ID), naming the patient, the medicine and amount, and the helper.
    /// </summary>
    [DynamoDBTable("TreatmentHelpCures")]
    public class TreatmentHelpCureModel
    {
        [DynamoDBHashKey]
        public string SaveID;

        [DynamoDBRangeKey]
        public long ID;

        [DynamoDBProperty]
        public long PatientID;

        [DynamoDBProperty(typeof(MedicineRefConverter))]
        public MedicineRef Medicine;

        [DynamoDBProperty]
        public int Amount;

        [DynamoDBProperty]
        public string HelperSaveID;

        [DynamoDBProperty]
        public bool IsFbFriend;

        [DynamoDBProperty]
        public bool SendPush;

        public string toString()
        {
            return "TreatmentHelpCureModel { SaveID: " + SaveID + ", ID: " + ID + ", PatientID: " + PatientID + ", Medicine: " + Medicine
                + ", Amount: " + Amount + ", Helper: " + HelperSaveID + ", IsFbFriend: " + IsFbFriend + ", SendPush: " + SendPush + " }";
        }
    }
}

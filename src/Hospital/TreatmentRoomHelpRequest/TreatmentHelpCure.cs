namespace Hospital.TreatmentRoomHelpRequest
{
    /// <summary>
    /// One donation to a treatment help request: an amount of one medicine that the helper
    /// (HelperSaveID) gave for the patient (PatientID) of the player with SaveID.
    /// </summary>
    public class TreatmentHelpCure
    {
        public long ID { get; private set; }
        public long PatientID { get; private set; }
        public string SaveID { get; private set; }
        public MedicineAmount MedicineInfo { get; private set; }
        public string HelperSaveID { get; private set; }
        public bool IsFbFriend { get; private set; }

        /// <summary>
        /// Whether the owner is to be told of the donation by a push notification.
        /// </summary>
        public bool SendPush { get; private set; }

        public TreatmentHelpCure(long id, long patientID, string saveID, MedicineAmount medicineInfo, string helperSaveID, bool isFbFriend, bool sendPush)
        {
            ID = id;
            PatientID = patientID;
            SaveID = saveID;
            MedicineInfo = medicineInfo;
            HelperSaveID = helperSaveID;
            IsFbFriend = isFbFriend;
            SendPush = sendPush;
        }
    }
}

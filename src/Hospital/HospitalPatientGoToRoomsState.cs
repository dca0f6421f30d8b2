/*
 * A client state that sends the client to the center tile of its room after restoring its original
 * look. Once movement finishes, the client switches to the in-bed state. Without a room, the
 * client goes home instead.
 */
namespace Hospital
{
    /// <summary>
    /// A premium client who came by boat walks to its relax hut's bed, then lies down in it.
    /// </summary>
    public class HospitalPatientGoToRoomsState : HospitalPatientMainState
    {
        private readonly int spotID;

        public HospitalPatientGoToRoomsState(IHospitalPatient parent, int spotID) : base(parent)
        {
            this.spotID = spotID;
        }

        public override string SaveToString()
        {
            // Only the spot id is saved, behind the "GTR!" marker.
            return "GTR!" + spotID;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            HospitalRoom room = parent.GetRoom();
            // With no room, the client goes home straight away and never starts walking.
            if (room == null)
            {
                parent.SetState(new HospitalPatientGoHomeState(parent));
                return;
            }
            parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToOriginalLook();
            parent.GetAI().GetComponent<BasePatientAI>().GoTo(BaseHospitalRoomPatientAI.GetCenterTile(room), PathType.Default);
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            // Any other notification is handled only by the base class.
            if ((StateNotifications)id == StateNotifications.FinishedMoving)
            {
                parent.SetState(new HospitalPatientInBedState(parent));
            }
        }
    }
}

namespace Hospital
{
    /// <summary>
    /// The treatment room took the client from its queue: the client walks into the room and,
    /// once there, stays for its treatment. While the room is picked up from the map the client
    /// stops, and walks on when the room is put down.
    /// </summary>
    public class HospitalPatientGoToDiagRoomState : HospitalPatientMainState
    {
        private readonly DiagnosticRoom room;

        public HospitalPatientGoToDiagRoomState(IHospitalPatient parent, DiagnosticRoom room) : base(parent)
        {
            this.room = room;
        }

        public override string SaveToString()
        {
            return room != null ? "GTDR!" + room.Tag : string.Empty;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (room == null)
            {
                GiveUp();
                return;
            }
            parent.GetOutOfBed();
            BaseHospitalRoomPatientAI ai = parent.GetAI() as BaseHospitalRoomPatientAI;
            if (ai != null)
            {
                ai.SetSentToRoom(room);
            }
            IDiagnosePatient patient = parent.GetAI() as IDiagnosePatient;
            if (patient != null)
            {
                patient.SetCharacterStatus(CharacterStatus.BeautyRoom);
            }
            parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToPajama();
            WalkIn();
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.FinishedMoving:
                    parent.SetState(new HospitalPatientHealingState(parent, room, room.TreatmentTimePassed));
                    ReferenceHolder.Get().clientController.InvokeOnDiagEnter(room.RoomType);
                    break;
                case StateNotifications.OfficeUnAnchored:
                    parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
                    parent.GetAI().GetComponent<BasePatientAI>().abortPath();
                    parent.GetAnimator().Play(AnimHash.Stand_Idle);
                    break;
                case StateNotifications.OfficeAnchored:
                    WalkIn();
                    break;
            }
        }

        private void WalkIn()
        {
            parent.GetAI().GetComponent<BasePatientAI>().GoTo(BaseHospitalRoomPatientAI.GetCenterTile(room), PathType.Default);
        }

        /// <summary>
        /// The room is gone: a hut client goes back to bed, any other one waits where it is.
        /// </summary>
        private void GiveUp()
        {
            if (parent.GetRoom() != null)
            {
                parent.SetState(new HospitalPatientReturnToBedState(parent, true));
            }
            else
            {
                parent.WaitState(parent.GetAI().GetComponent<BasePatientAI>().position);
            }
        }
    }
}

using System.Globalization;

namespace Hospital
{
    /// <summary>
    /// The client is in the treatment room being treated. The room runs the treatment and, when
    /// it is over, sends the client on cheering; a client loaded in this state is handed back to
    /// its room with the treatment time it had.
    /// </summary>
    public class HospitalPatientHealingState : HospitalPatientMainState
    {
        private readonly DiagnosticRoom room;
        private readonly float treatmentTime;

        public HospitalPatientHealingState(IHospitalPatient parent, DiagnosticRoom room, float treatmentTime) : base(parent)
        {
            this.room = room;
            this.treatmentTime = treatmentTime;
        }

        /// <summary>
        /// "H!seconds!room", the seconds of treatment done so far.
        /// </summary>
        public override string SaveToString()
        {
            if (room == null)
            {
                return string.Empty;
            }
            return "H!" + room.TreatmentTimePassed.ToString("0.##", CultureInfo.InvariantCulture) + "!" + room.Tag;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            IDiagnosePatient patient = parent.GetAI() as IDiagnosePatient;
            if (room == null || patient == null)
            {
                if (parent.GetRoom() != null)
                {
                    parent.SetState(new HospitalPatientReturnToBedState(parent, true));
                }
                return;
            }
            BaseHospitalRoomPatientAI roomAI = parent.GetAI() as BaseHospitalRoomPatientAI;
            if (roomAI != null)
            {
                roomAI.SetSentToRoom(room);
            }
            if (room.currentPatient != patient)
            {
                room.SetPatient(patient);
            }
            if (treatmentTime > room.TreatmentTimePassed)
            {
                room.TreatmentTimePassed = treatmentTime;
            }
            patient.SetCharacterStatus(CharacterStatus.BeautyRoom);
            BasePatientAI ai = parent.GetAI().GetComponent<BasePatientAI>();
            IsoEngine.Vector2i spot = BaseHospitalRoomPatientAI.GetCenterTile(room);
            if (ai.position != spot)
            {
                ai.TeleportTo(spot);
            }
            parent.GetAnimator().Play(AnimHash.Stand_Unmoving);
        }
    }
}

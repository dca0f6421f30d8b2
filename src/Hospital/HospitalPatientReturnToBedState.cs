namespace Hospital
{
    /// <summary>
    /// A premium client goes back to its relax hut's bed after a treatment (walking, or put
    /// there at once), then lies down. A client without a hut leaves instead.
    /// </summary>
    public class HospitalPatientReturnToBedState : HospitalPatientMainState
    {
        private readonly bool teleport;

        public HospitalPatientReturnToBedState(IHospitalPatient parent, bool teleport = false) : base(parent)
        {
            this.teleport = teleport;
        }

        public override string SaveToString()
        {
            return "RTB";
        }

        public override void OnEnter()
        {
            base.OnEnter();
            HospitalRoom room = parent.GetRoom();
            if (room == null)
            {
                parent.SetState(new HospitalPatientGoHomeState(parent));
                return;
            }
            if (teleport)
            {
                parent.TeleportToSpot(room);
                parent.SetState(new HospitalPatientInBedState(parent));
                return;
            }
            parent.GetAI().GetComponent<BasePatientAI>().GoTo(BaseHospitalRoomPatientAI.GetCenterTile(room), PathType.Default);
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            if ((StateNotifications)id == StateNotifications.FinishedMoving)
            {
                parent.SetState(new HospitalPatientInBedState(parent));
            }
        }
    }
}

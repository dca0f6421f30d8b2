namespace Hospital
{
    /// <summary>
    /// The client walks out of the spa the way it came in, in its own clothes (a cured client
    /// with its hearts over it), and is removed when it gets there.
    /// </summary>
    public class HospitalPatientGoHomeState : HospitalPatientMainState
    {
        private readonly bool cured;

        public HospitalPatientGoHomeState(IHospitalPatient parent, bool cured = false) : base(parent)
        {
            this.cured = cured;
        }

        public override string SaveToString()
        {
            return "GH";
        }

        public override void OnEnter()
        {
            base.OnEnter();
            parent.SetGoHome(true);
            HospitalCharacterInfo info = parent.GetHospitalCharacterInfo();
            info.characterBodyPartsManager.ChangeToOriginalLook();
            if (cured)
            {
                info.SetHeartsActive();
            }
            BaseHospitalRoomPatientAI ai = parent.GetAI() as BaseHospitalRoomPatientAI;
            if (ai == null)
            {
                return;
            }
            if (!ai.gameObject.activeSelf)
            {
                // A client that was never shown leaves at once.
                ai.IsoDestroy();
                return;
            }
            ai.GoTo(ai.GetExitPosition(), PathType.GoHomePath);
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            if ((StateNotifications)id == StateNotifications.FinishedMoving)
            {
                parent.GetAI().GetComponent<BasePatientAI>().IsoDestroy();
            }
        }
    }
}

namespace Hospital
{
    /// <summary>
    /// A premium client lies in its relax hut's bed: waiting for its treatments (or, once sent
    /// to a treatment room, for the room to take it), or done with all of them.
    /// </summary>
    public class HospitalPatientInBedState : HospitalPatientMainState
    {
        public HospitalPatientInBedState(IHospitalPatient parent) : base(parent)
        {
        }

        public override string SaveToString()
        {
            return "IB";
        }

        public override void OnEnter()
        {
            base.OnEnter();
            parent.LayInBed();
            IDiagnosePatient patient = parent.GetAI() as IDiagnosePatient;
            HospitalCharacterInfo info = parent.GetHospitalCharacterInfo();
            if (patient != null && patient.GetCharacterStatus() != CharacterStatus.Sending)
            {
                patient.SetCharacterStatus(info.BeautyPack != null && info.HasCompletedAllBeautyPackElements() ? CharacterStatus.Healed : CharacterStatus.Diagnose);
            }
        }

        public override void OnExit()
        {
            parent.GetOutOfBed();
            base.OnExit();
        }
    }
}

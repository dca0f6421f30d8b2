namespace MyBeautyFactory
{
    /// <summary>
    /// The bed states (HospitalBedSystem.GetBedStatusForID numbers) as the older client card
    /// names them: empty while the bed waits before calling its next client, reserved while the
    /// client is on its way, occupied while a client lies in it.
    /// </summary>
    public static class PatientBed
    {
        public const int Empty = (int)HospitalBed.BedStatus.WaitForPatientSpawn;
        public const int Reserved = (int)HospitalBed.BedStatus.WaitForPatient;
        public const int Occupied = (int)HospitalBed.BedStatus.OccupiedBed;
    }
}

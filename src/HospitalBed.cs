/*
 * Serializable data for one bed: its scene object, patient, room, spawn timers and a status that
 * triggers badge refreshes when set.
 */
using UnityEngine;

[System.Serializable]
public class HospitalBed
{
    public GameObject bed;
    public IDiagnosePatient patient;
    [HideInInspector]
    public HospitalRoom room;
    [HideInInspector]
    public float bedTimeTillNextSpawn;
    [HideInInspector]
    public float bedTimeLeftTillNextSpawn;
    private BedStatus _bedStatus = BedStatus.WaitForPatient;

    public enum BedStatus
    {
        WaitForPatientSpawn,
        OccupiedBed,
        WaitForDiagnose,
        WaitForPatient,
        NoExist,
        CouldNotResolve
    }

    /// <summary>
    /// The setter raises a badge refresh on every assignment, even when the value is unchanged.
    /// </summary>
    public BedStatus BedState {
        get {
            return _bedStatus;
        }
        set {
            _bedStatus = value;
            BadgeNotificationCenter.onBadgeRefreshDemand();
        }
    }
}

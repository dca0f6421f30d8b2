/*
 * Carries a rotatable tag for cure-patient global event notifications; in visiting mode the tag is
 * left null.
 */
using Hospital;
using UnityEngine;

public class GlobalEventCurePatientProgressEventArgs : BaseNotificationEventArgs
{
	public readonly string rotatableTag;

	public GlobalEventCurePatientProgressEventArgs (string rotatableTag, string message = null) : base (message)
	{
		if (HospitalAreasMapController.Map.VisitingMode) {
			return;
		}
		this.rotatableTag = rotatableTag;
	}
}

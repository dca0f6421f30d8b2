/*
 * Shows or hides the global event box and sets the Idle trigger on its Animator; in visiting mode
 * the box is always hidden.
 */
using Hospital;
using UnityEngine;

public class GlobalEventDepotController : MonoBehaviour
{
	[SerializeField] GameObject globaleventBox;

	public void SetGlobalEventBoxActive (bool setActive)
	{
		if (!HospitalAreasMapController.Map.VisitingMode) {
			globaleventBox.SetActive (setActive);

			Animator ani = globaleventBox.GetComponent<Animator> ();
			ani.SetTrigger ("Idle");
		} else {
			globaleventBox.SetActive (false);
		}
	}
}

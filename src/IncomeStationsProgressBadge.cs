/*
 * Shows a progress bar whose fill and background are hidden when the component is enabled and for
 * fill rates at or below 0.0125, and whose parent object ActivateBadge toggles.
 */
using UnityEngine;
using UnityEngine.UI;


public class IncomeStationsProgressBadge : MonoBehaviour
{
	[SerializeField]
	Image fillBar;

	[SerializeField]
	Image bgBar;


	void OnEnable ()
	{
		Deactivate ();
	}

	public void SetFillBarFillRate (float fillRate)
	{
		if (fillRate <= 0.0125f) {
			Deactivate ();
			return;
		}
		Activate ();

		fillBar.fillAmount = fillRate;
	}

	void Activate ()
	{
		fillBar.enabled = true;
		bgBar.enabled = true;
	}


	void Deactivate ()
	{
		fillBar.enabled = false;
		bgBar.enabled = false;
	}

	public void ActivateBadge (bool isOn)
	{
		if (fillBar && fillBar.transform.parent) {
			fillBar.transform.parent.gameObject.SetActive (isOn);
		}
	}
}

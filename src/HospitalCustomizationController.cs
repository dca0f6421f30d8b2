/*
 * Stores a tentative hospital name through the synchronizer, then commits it to GameState on
 * validation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HospitalCustomizationController : MonoBehaviour
{
	public void SetTempHospitalName(string tempName)
	{
		HospitalCustomizationSynchronizer.Instance.SetTempHospitalName(tempName);
	}

	public void ValidateHospitalsName()
	{
		string text = HospitalCustomizationSynchronizer.Instance.GetTempHospitalname();
		if (string.IsNullOrEmpty(text))
		{
			// An empty or null tentative name is replaced by a fixed default.
			text = "My Beauty Spa";
		}
		GameState.Get(false).HospitalName = text;
	}
}

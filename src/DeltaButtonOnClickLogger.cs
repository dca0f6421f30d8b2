/*
 * Unity component sending a click, with its configured popup and button, to analytics.
 */
using UnityEngine;

public class DeltaButtonOnClickLogger : MonoBehaviour {

	public PopupNames PopupName;
	public ButtonNames ButtonName;
	
	public void ReportClick()
	{
		AnalyticsController.instance.ReportButtonClick(PopupName, ButtonName);
	}
}

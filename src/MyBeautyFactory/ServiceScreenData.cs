/*
 * Plain data for one service popup: close and background callbacks, the three sub-panel data sets,
 * and a world anchor that defaults to the origin.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
public class ServiceScreenData
{
	public UnityAction onButtonClose;

	public UnityAction onBackgroundButton;

	public FacilityNamePanelData facilityNamePanelData;

	public StaffServicePanelData staffServicePanelData;

	public CustomerServicePanelData customerServicePanelData;

	public Vector3 worldPosition = new Vector3(0f, 0f, 0f);
}
}

/*
 * Applies a ServiceScreenData to the UI in three steps: the facility name panel, the hover at the
 * world position, then the customer panel.
 */
using UnityEngine;

namespace MyBeautyFactory {
public class ServiceScreenViewStrategy
{
	public void SetView(ServiceScreenData serviceScreenData, ServiceScreenUI serviceScreenUI)
	{
		serviceScreenUI.SetFacilityNamePanel(serviceScreenData.facilityNamePanelData);
		serviceScreenUI.InitializeHover(serviceScreenData.worldPosition);
		serviceScreenUI.SetCustomerPanel(serviceScreenData.customerServicePanelData);
	}
}
}

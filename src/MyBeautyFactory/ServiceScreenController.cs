/*
 * Controls the service popup view. On view creation it activates itself and passes the inherited
 * data through a ServiceScreenViewStrategy to the popup UI; on destroy it only deactivates. Its
 * panel getters let callers reach sub-panels such as the progress bar, logging an error and
 * returning null when no UI is attached.
 */
using Hospital;
using I2.Loc;
using SmartUI;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory {
public class ServiceScreenController : IItemViewHolder<ServiceScreenData, ServiceScreenUI>
{
	private ServiceScreenViewStrategy viewStrategy = new ServiceScreenViewStrategy();

	public override void OnViewCreate()
	{
		base.gameObject.SetActive(value: true);
		SetCardData(data);
	}

	public override void OnViewDestroy()
	{
		base.gameObject.SetActive(value: false);
	}

	protected virtual void SetCardData(ServiceScreenData serviceScreenData)
	{
		if (!(GetPopupUI() == null))
		{
			viewStrategy.SetView(serviceScreenData, GetPopupUI());
		}
		else
		{
			Debug.LogError("ui is null");
		}
	}

	public FacilityNamePanelController GetFacilityNamePanel()
	{
		if (!(GetPopupUI() == null))
		{
			return GetPopupUI().GetFacilityNamePanel();
		}
		Debug.LogError("ui is null");
		return null;
	}

	public CustomerServicePanelController GetCustomerPanel()
	{
		if (!(GetPopupUI() == null))
		{
			return GetPopupUI().GetCustomerPanel();
		}
		Debug.LogError("ui is null");
		return null;
	}
}
}

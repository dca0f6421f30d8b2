/*
 * Holds the service popup's facility-name panel, customer panel and world-position hover.
 * InitializeHover places the hover and then, once the current frame ends, asks the main camera to
 * fit this object.
 */
using System.Collections;
using UnityEngine;

namespace MyBeautyFactory {
public class ServiceScreenUI : MonoBehaviour
{
	[SerializeField]
	private FacilityNamePanelController facilityNamePanel;

	[SerializeField]
	public CustomerServicePanelController customerPanel;

	[SerializeField]
	private UIOnWorldPositionHover hover;

	public void SetFacilityNamePanel(FacilityNamePanelData panelData)
	{
		facilityNamePanel.Initialize(panelData);
	}

	public void SetCustomerPanel(CustomerServicePanelData panelData)
	{
		customerPanel.Initialize(panelData);
	}

	public FacilityNamePanelController GetFacilityNamePanel()
	{
		return facilityNamePanel;
	}

	public CustomerServicePanelController GetCustomerPanel()
	{
		return customerPanel;
	}

	public ProgressBarUI GetServiceProgressBar()
	{
		return customerPanel.GetProgressBar();
	}

	public ButtonUI GetServiceSpeedupButton()
	{
		return customerPanel.GetSpeedupButton();
	}

	public void InitializeHover(Vector3 position)
	{
		hover.Initialize(position);
		StartCoroutine(DelayedFit());
	}

	private IEnumerator DelayedFit()
	{
		// Waiting for the end of the frame lets the new hover placement take effect before the
		// camera fits to it.
		yield return new WaitForEndOfFrame();
		ReferenceHolder.Get().engine.MainCamera.FitToHover(base.gameObject);
	}
}
}

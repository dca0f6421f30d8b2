/*
 * Controls the smalltalk panel. On view creation it activates itself and lets the view strategy
 * stored in its inherited data, either the available or the dialogue one, configure the UI; it
 * skips this when there is no UI.
 */
using UnityEngine;
using SmartUI;
using I2.Loc;
using TMPro;

namespace MyBeautyFactory {
public class SmalltalkPanelController : IItemViewHolder<SmalltalkPanelData, SmalltalkPanelUI>
{
	public override void OnViewCreate()
	{
		base.gameObject.SetActive(value: true);
		SetCardData(data);
	}

	public override void OnViewDestroy()
	{
		base.gameObject.SetActive(value: false);
	}

	protected virtual void SetCardData(SmalltalkPanelData smalltalkPanelData)
	{
		SmalltalkPanelUI popupUI = GetPopupUI();
		if (!(popupUI == null))
		{
			// Uses data.viewStrategy rather than a strategy taken from the argument; when called
			// from OnViewCreate, both are the same object.
			data.viewStrategy.SetView(smalltalkPanelData, popupUI);
		}
	}

	/// <summary>
	/// This and the accessors below call the UI directly, so a UI must be present.
	/// </summary>
	public SmallTalkBubblesManager GetSmalltalkBubblesManager()
	{
		SmalltalkPanelUI popupUI = GetPopupUI();
		return popupUI.GetSmalltalkBubblesManager();
	}

	public TextMeshProUGUI GetSmalltalkTimer()
	{
		SmalltalkPanelUI popupUI = GetPopupUI();
		return popupUI.GetSmalltalkTimer();
	}

	public void SetCloseInfoObjectActive(bool setActive)
	{
		SmalltalkPanelUI popupUI = GetPopupUI();
		popupUI.SetCloseInfoObjectActive(setActive);
	}

	public void SetPanelState(bool isActive)
	{
		SmalltalkPanelUI popupUI = GetPopupUI();
		popupUI.SetPanelActive(isActive);
	}
}
}

/*
 * View holder for the relax room popup: creating the view activates it and lets the data's
 * strategy fill the popup, and destroying the view deactivates it.
 */
using UnityEngine;

public class LockedRelaxRoomController : SmartUI.IItemViewHolder<LockedRelaxRoomData, LockedRelaxRoomPopup>
{
	public override void OnViewCreate()
	{
		gameObject.SetActive(true);
		SetCardData(data);
	}

	private void SetCardData(LockedRelaxRoomData data)
	{
		var UIPopup = GetPopupUI();
		data.viewStrategy.SetView(data,UIPopup);
	}

	public override void OnViewDestroy()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Item view holder for a staff portrait: creation activates it and renders its data, while
 * destruction only deactivates it. Unlike the quest row holder, it always renders with a new
 * StaffPortraitViewStrategy rather than one taken from the data.
 */
using SimpleUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class StaffPortraitController : SmartUI.IItemViewHolder<StaffPortraitData, StaffPortraitUI>
	{
        public StaffPortraitController() { }


		public override void OnViewCreate()
		{ 
			gameObject.SetActive(true);
			SetCardData(data);
		}


		public override void OnViewDestroy()
		{
			gameObject.SetActive(false);
		}


		protected virtual void SetCardData(StaffPortraitData staffPortraitData)
		{
			if (gameObject == null)
			{
				return;
			}

            StaffPortraitUI portraitUI = GetPopupUI();
			if (portraitUI == null)
			{
				return;
			}

			var strategy = new StaffPortraitViewStrategy();
			strategy.SetView(staffPortraitData, portraitUI);
		}
	}
}

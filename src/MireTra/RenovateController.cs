/*
 * Acts as a view holder for RenovatePopupData: on creation it passes its data and the popup UI to
 * a RenovatePopupViewStrategy, and on destruction it only deactivates the GameObject.
 */
using SmartUI;
using UnityEngine;

namespace MireTra
{
	public class RenovateController : IItemViewHolder<RenovatePopupData, RenovatePopupUI>
	{
		RenovatePopupViewStrategy viewStrategy = new RenovatePopupViewStrategy();

		#region Public methods

		public override void OnViewCreate()
		{
			SetCardData(this.data);
		}

		public override void OnViewDestroy()
		{
			gameObject.SetActive(false);
		}

		#endregion

		protected virtual void SetCardData(RenovatePopupData data)
		{
			var ui = GetPopupUI();

			if (ui == null)
			{
				Debug.LogError("ui is null");
				return;
			}

			viewStrategy.SetView(data, ui);
		}
	}
}

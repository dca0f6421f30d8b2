/*
 * Holds the serialized button, badge and offer icon of a most-popular tile, with one setter for
 * each. Each reference is used directly, so all three must be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory {
	public class MostPopularShopItemPanelUI : MonoBehaviour {
		#region Data Members

		[SerializeField]
		private ButtonUI panelButton = null;

		[SerializeField]
		private GameObject panelBadge = null;

		[SerializeField]
		private Image offerIcon = null;

		#endregion

		#region Public Interface

		public void SetPanelBadgeActive (bool setActive)
		{
			panelBadge.SetActive (setActive);
		}

		public void SetPanelButton (UnityAction onClickAction)
		{
			panelButton.SetButton (onClickAction);
		}

		public void SetOfferIcon (Sprite offerSprite)
		{
			offerIcon.sprite = offerSprite;
		}
		#endregion
    }
}

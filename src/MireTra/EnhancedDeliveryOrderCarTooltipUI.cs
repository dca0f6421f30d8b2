/*
 * Fills an order car tooltip from a data object with its tier label, name and image; a null data
 * object leaves the current view untouched.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using MyBeautyFactory;


namespace MireTra
{
	public class EnhancedDeliveryOrderCarTooltipUI : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _orderTierType = null;
		[SerializeField] private TextMeshProUGUI _orderName = null;
		[SerializeField] private Image _orderImage = null;
		[SerializeField] private TextMeshProUGUI _orderBonus = null;

		
		public void SetEnhancedDeliveryOrderCarTooltipData(EnhancedDeliveryOrderCarTooltipData data)
		{
			if(data == null) return;
			_orderTierType.text = data.orderTierType;
			_orderName.text = data.orderName;
			_orderImage.sprite = data.orderImage;
			// The bonus label is hidden on every call, whatever the data holds.
			_orderBonus.gameObject.SetActive(false);
		}
	}
}

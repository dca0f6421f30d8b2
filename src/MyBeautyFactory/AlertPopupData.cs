/*
 * Plain data for one alert: localization term keys for title and body, plus button callbacks.
 */
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class AlertPopupData {
		public string infoKey;

		public UnityAction onExtiButton;

		public UnityAction onOkButton;

		public UnityAction onContactButton;

		public string titleKey;
	}
}

/*
 * Values that the credits view strategy copies into CreditsPopupUI.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class CreditsPopupData
	{
		public string versionText = string.Empty;
		public string buildVersionText = string.Empty;
		public UnityAction onClose = null;
	}
}

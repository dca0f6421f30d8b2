/*
 * Holds what ItemsShopScreenViewStrategy reads to set up the items screen: the title and the close
 * and back callbacks, plus a stored info callback.
 */
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class ItemsShopScreenData : IShopScreenData {
		#region Properties

		private UnityAction onButtonBack = null;
		private UnityAction onButtonExit = null;
		private UnityAction onButtonInfo = null;
		private string screenTitle = string.Empty;

		public UnityAction OnButtonBack { get { return onButtonBack; } set { onButtonBack = value; } }
		public UnityAction OnButtonInfo { get { return onButtonInfo; } set { onButtonInfo = value; } }
		public string ScreenTitle { get { return screenTitle; } set { screenTitle = value; } }
		public UnityAction OnButtonExit { get { return onButtonExit; } set { onButtonExit = value; } }
		#endregion
	}
}

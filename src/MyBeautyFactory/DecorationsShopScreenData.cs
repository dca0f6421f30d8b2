/*
 * Holds the values DecorationsShopScreenViewStrategy reads: the title, the exit and back
 * callbacks, and whether the empty-storage label shows; an info callback is stored too.
 */
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class DecorationsShopScreenData : IShopScreenData {
		#region Properties

		private UnityAction onButtonBack = null;
		private UnityAction onButtonExit = null;
		private UnityAction onButtonInfo = null;
		private bool showNothingStoredLabel = false;
		private string screenTitle = string.Empty;

		/// <summary>
		/// Passed straight to SetNothingStoredLabelActive; it is false by default, so the label
		/// stays hidden unless this is set.
		/// </summary>
		public bool ShowNothingStoredLabel { get { return showNothingStoredLabel; } set { showNothingStoredLabel = value; } }
		public UnityAction OnButtonBack { get { return onButtonBack; } set { onButtonBack = value; } }
		public UnityAction OnButtonInfo { get { return onButtonInfo; } set { onButtonInfo = value; } }
		public string ScreenTitle { get { return screenTitle; } set { screenTitle = value; } }
		public UnityAction OnButtonExit { get { return onButtonExit; } set { onButtonExit = value; } }
		#endregion
	}
}

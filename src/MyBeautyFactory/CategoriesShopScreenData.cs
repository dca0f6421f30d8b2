/*
 * Carries the title text and close-button callback that CategoriesShopScreenViewStrategy reads to
 * set up the categories screen.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

namespace MyBeautyFactory {
	public class CategoriesShopScreenData : IShopScreenData {
		#region Properties

        private UnityAction onButtonExit = null;
		private string screenTitle = string.Empty;

		public string ScreenTitle { get { return screenTitle; } set { screenTitle = value; } }
        public UnityAction OnButtonExit { get { return onButtonExit; } set { onButtonExit = value; } }
		#endregion
	}
}

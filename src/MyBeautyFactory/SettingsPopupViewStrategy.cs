/*
 * Copies popup data onto the view: close callback and category button data.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class SettingsPopupViewStrategy
	{
		public void SetView(SettingsPopupData data, SettingsPopupUI panel)
		{
			panel.SetCloseButton(data.onCloseButtonClick);
			panel.SetCategoriesPanel(data.categoryButtonsData);
		}
	}
}

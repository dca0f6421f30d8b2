/*
 * View for the settings popup, exposing its close button, its row of category toggle buttons and
 * the content panel controller, each set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
	public class SettingsPopupUI : MonoBehaviour
	{
		[SerializeField] private ButtonUI closeButton;
        [SerializeField] private TogglableButtonsHorizontalPanelUI categoriesPanel = null;
        [SerializeField] private SettingsCategoriesPanelController settingsCategoriesPanel = null;

		public void SetCloseButton(UnityAction onClick)
		{
			closeButton.SetButton(onClick);
		}
		
		public void SetCategoriesPanel(TogglableButtonData[] buttonsData)
		{
            categoriesPanel.SetButtonsPanel(buttonsData);
		}
        
        /// <summary>
        /// Gives callers the content controller that each tab's data is pushed into.
        /// </summary>
        public SettingsCategoriesPanelController GetSettingscategoriesPanel()
        {
            return settingsCategoriesPanel;
        }
    }
}

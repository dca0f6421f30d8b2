/*
 * An item view holder for the settings popup. On view creation it activates itself and lets the
 * data's SettingsPopupViewStrategy fill the SettingsPopupUI. It also exposes the nested categories
 * panel controller from that UI.
 */
using UnityEngine;
using SmartUI;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class SettingsPopupController : IItemViewHolder<SettingsPopupData, SettingsPopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(SettingsPopupData data)
        {
            var panel = GetPopupUI();
            data.viewStrategy.SetView(data, panel);
        }  

        /// <summary>
        /// The popup UI is fetched at call time, and the categories controller it holds is
        /// returned.
        /// </summary>
        public SettingsCategoriesPanelController GetSettingsCategoriesPanel()
        {
            var panel = GetPopupUI();
            return panel.GetSettingscategoriesPanel();
        }
    }
    
    public  class SettingsPopupData
    {
        public SettingsPopupViewStrategy viewStrategy;
        public UnityAction onCloseButtonClick;
        /// <summary>
        /// Handed to the view strategy along with onCloseButtonClick; this class reads neither
        /// field directly.
        /// </summary>
        public TogglableButtonData[] categoryButtonsData;
    }
}

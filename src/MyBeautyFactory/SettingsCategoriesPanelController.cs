/*
 * An item view holder that activates its GameObject when the view is created and fills the
 * SettingsCategoriesPanelUI returned by GetPopupUI. The filling is done by the view strategy
 * stored in its data. SettingsCategoriesPanelData carries that strategy together with the
 * callbacks, toggle states and button arrays that the strategies read.
 */
using UnityEngine;
using SmartUI;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class SettingsCategoriesPanelController : IItemViewHolder<SettingsCategoriesPanelData, SettingsCategoriesPanelUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            // SetCardData runs on each view creation, so the panel is refilled from the current
            // data every time.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(SettingsCategoriesPanelData data)
        {
            var panel = GetPopupUI();
            data.viewStrategy.SetView(data, panel);
        }   
    }
    
    public class SettingsCategoriesPanelData
    {
        /// <summary>
        /// Chooses which category's controls SetView fills and shows; each concrete strategy first
        /// hides the other categories through ClearView.
        /// </summary>
        public SettingsCategoriesPanelViewStrategy viewStrategy;
        
        public UnityAction onSupportButtonClick;
        public UnityAction onPrivacyButtonClick;
        public UnityAction onTermsButtonClick;
        public UnityAction onCreditsButtonClick;
        public UnityAction onFacebookButtonClick;
        public UnityAction onInstagramButtonClick;
        public  UnityAction<bool> onSoundToggle;
        public UnityAction<bool> onMusicToggle;
        public UnityAction<bool> onFacebookToggle;
        public UnityAction<bool> onGameCenterToggle;
        public  bool isSoundToggleOn;
        public bool isMusicToggleOn;
        public bool isFacebookToggleOn;
        public bool isGameCenterToggleOn;
        public TogglableButtonData[] notyficationButtonsData;
        public TogglableButtonData[] languageButtonsData;
    }
    
}

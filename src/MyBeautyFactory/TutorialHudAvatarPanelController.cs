/*
 * Controller for the tutorial HUD avatar panel. View creation switches the object on and applies
 * the view strategy. ShowBubble and HideBubble forward to the UI.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class TutorialHudAvatarPanelController : IItemViewHolder<TutorialHudAvatarPanelData, TutorialHudAvatarPanelUI>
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

        protected virtual void SetCardData(TutorialHudAvatarPanelData tutorialHudAvatarPanelData)
        {
            TutorialHudAvatarPanelUI tutorialHudAvatarPanelUI = GetPopupUI();
            if (tutorialHudAvatarPanelUI == null) return;

            // Applies the strategy held in data, which must be set.
            data.viewStrategy.SetView(tutorialHudAvatarPanelData, tutorialHudAvatarPanelUI);
        }

        public void ShowBubble()
        {
            TutorialHudAvatarPanelUI tutorialHudAvatarPanelUI = GetPopupUI();
            // Unlike SetCardData, this does not check for a missing UI.
            tutorialHudAvatarPanelUI.ShowBubble();
        }

        public void HideBubble()
        {
            TutorialHudAvatarPanelUI tutorialHudAvatarPanelUI = GetPopupUI();
            tutorialHudAvatarPanelUI.HideBubble();
        }
    }
}

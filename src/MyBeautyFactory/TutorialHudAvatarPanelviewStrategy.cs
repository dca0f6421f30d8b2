/*
 * Applies HUD avatar data to the panel. It places the panel, replaces the avatar, sets the bubble
 * term, configures the tap hint, and wires the screen button.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialHudAvatarPanelViewStrategy 
    {
        public void SetView(TutorialHudAvatarPanelData tutorialHudAvatarPanelData,
            TutorialHudAvatarPanelUI tutorialHudAvatarPanelUI)
        {
            tutorialHudAvatarPanelUI.ResetPosition();
            // An X of exactly 0 is treated as unset and uses the centred overload. With the
            // default data, the anchors become (0.5, 0.1389). A real X of 0 cannot be requested
            // this way.
            if(tutorialHudAvatarPanelData.positionX == 0){
                tutorialHudAvatarPanelUI.SetPanelAnchorPosition(tutorialHudAvatarPanelData.positionY);
            }else{
                tutorialHudAvatarPanelUI.SetPanelAnchorPosition(tutorialHudAvatarPanelData.positionX, tutorialHudAvatarPanelData.positionY);
            }

            tutorialHudAvatarPanelUI.SetTutorialAvatar(
                tutorialHudAvatarPanelData.tutorialAvatarPrefab,
                tutorialHudAvatarPanelData.onAvatarClicked);

            tutorialHudAvatarPanelUI.SetBubbleText(
                tutorialHudAvatarPanelData.textTerm);

            tutorialHudAvatarPanelUI.SetTapToContinue(
                tutorialHudAvatarPanelData.tapToContinue,
                tutorialHudAvatarPanelData.tapToContinueDelay);
            
            tutorialHudAvatarPanelUI.SetScreenButton(tutorialHudAvatarPanelData.onScreenClicked);
            // The screen button is active only when a click handler was supplied.
            tutorialHudAvatarPanelUI.SetScreenButtonActive(tutorialHudAvatarPanelData.onScreenClicked != null);
        }
    }
}

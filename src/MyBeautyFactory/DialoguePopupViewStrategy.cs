/*
 * Defines dialogue popup layouts. Each concrete strategy first hides the optional parts with
 * ClearPanel, then places the avatar, then turns on only the parts its layout uses. Talk adds the
 * facility icon and talk buttons. Tasks adds the facility icon, the task list and a configured
 * confirm button. TutorialTalk adds only the talk buttons.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class DialoguePopupViewStrategy
    {
        public abstract void SetView(DialoguePopupData panelData, DialoguePopupUI panelUI);

        public void ClearPanel(DialoguePopupUI panelUI)
        {
            panelUI.SetFacilityIconActive(false);
            // Talk buttons switch through a coroutine that waits a frame, so after this hide and a
            // later show the panel stays hidden until the next frame.
            panelUI.SetTalkButtonsPanelActive(false);
            panelUI.SetTasksScrollPanelActive(false);
            panelUI.SetConfirmButtonActive(false);
        }
    }

    public class TalkDialoguePopupViewStrategy : DialoguePopupViewStrategy
    {
        public override void SetView(DialoguePopupData data, DialoguePopupUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetCharacterAvatar(data.characterAvatar, data.destroyAvatarAtInit);
            panelUI.SetFacilityIconActive(true);
            panelUI.SetTalkButtonsPanelActive(true);
        }
    }

    public class TasksDialoguePopupViewStrategy : DialoguePopupViewStrategy
    {
        public override void SetView(DialoguePopupData data, DialoguePopupUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetCharacterAvatar(data.characterAvatar, data.destroyAvatarAtInit);
            // The button is configured before it is made visible.
            panelUI.SetConfirmButton(data.confirmButtonData);
            panelUI.SetFacilityIconActive(true);
            panelUI.SetTasksScrollPanelActive(true);
            panelUI.SetConfirmButtonActive(true);
        }
    }

    public class TutorialTalkDialoguePopupViewStrategy : DialoguePopupViewStrategy
    {
        public override void SetView(DialoguePopupData data, DialoguePopupUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetCharacterAvatar(data.characterAvatar, data.destroyAvatarAtInit);
            panelUI.SetTalkButtonsPanelActive(true);
        }
    }
}

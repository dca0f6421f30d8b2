/*
 * Wires the avatar speech bubble together. When its view is created, the controller hands its data
 * and panel to the view strategy held in that data. The strategy registers the click callback,
 * asks the panel to show the bubble after the panel's own StartShowDelay, and sets the message
 * text. On destroy the controller deactivates the bubble. ClearPanel deactivates the bubble and
 * blanks its text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleUI;
using SmartUI;

namespace MyBeautyFactory
{
    public class AvatarClientBubbleViewStrategy
    {
        public void SetView(AvatarClientMessageBubbleData data, AvatarClientMessageBubbleUI panel)
        {
            panel.SetMessageButtonEvent(data.onBubbleMessageClick);
            // The delay comes from the panel's serialized value, not from the data, so each bubble
            // prefab sets its own timing.
            panel.ShowBubbleMessage(panel.StartShowDelay);
            panel.SetBubbleMessageText(data.messageText);
        }

        public void ClearPanel(AvatarClientMessageBubbleUI panel)
        {
            panel.SetBubbleMessageActive(false);
            panel.SetBubbleMessageText(string.Empty);
        }
    }

    public class AvatarClientMessageBubbleController : IItemViewHolder<AvatarClientMessageBubbleData, AvatarClientMessageBubbleUI>
    {
        #region OverrideMethods
        public override void OnViewCreate() 
        {
            // In SetCardData the strategy is read from this.data while the argument is what gets
            // rendered; on this path both are the same object.
            SetCardData(data);
        }

        public override void OnViewDestroy() 
        {
            var panel = GetPopupUI();
            panel.SetBubbleMessageActive(false);
        }
        #endregion

        #region PrivateMethods
        protected virtual void SetCardData(AvatarClientMessageBubbleData data)
        {
            var panel = GetPopupUI();
            // Requires data.viewStrategy to be non-null, or this line throws.
            this.data.viewStrategy.SetView(data, panel);
        }
        #endregion

        #region PublicMethods
        public AvatarClientMessageBubbleUI GetAvatarClientMessageBubbleUI()
        {
            var panel = GetPopupUI();
            return panel;
        }
        #endregion
    }

    /// <summary>
    /// A plain bag of values the caller fills in before the view is created; the controller needs
    /// viewStrategy to be set.
    /// </summary>
    public class AvatarClientMessageBubbleData
    {
        public AvatarClientBubbleViewStrategy viewStrategy;
        public UnityAction onBubbleMessageClick;
        public string messageText;
    }
}

/*
 * Scene-side view for the avatar's speech bubble and bio panel. It holds serialized scene
 * references and sets the bubble label through TextHelper.RemoveNewLines. It toggles the bio info
 * panel and picks a random key from a fixed list. The view strategy in AvatarClientMessageBubble
 * drives it through the public setters.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using SimpleUI;
using SmartUI;

namespace MyBeautyFactory
{
    public class AvatarClientMessageBubbleUI : MonoBehaviour
    {
        #region Serialized Fields
        [Header("Bubble avatar message")]
        [SerializeField] private TextMeshProUGUI bubbleMessageText;
        [SerializeField] private ButtonUI buttonUIMessage;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float startShowDelay;

        [Header("Bubble avatar bio info")]
        [SerializeField] private GameObject bioInfoPanel;
        [SerializeField] private Image bioInfoImage;
        #endregion

        #region Private Fields
        [SerializeField] private float bubbleShowDuration = 5f;
        /// <summary>
        /// The fixed set of keys GetNewMessageText picks from; the list is built per instance and
        /// never changed here.
        /// </summary>
        private List<string> bubbleMessageCollection = new List<string>() { "TIMER_INFO", "CLIENT_TAUNT1", "CLIENT_TAUNT2", "CLIENT_TAUNT3" };
        private Coroutine startRepeatingLogic;
        #endregion

        #region Properties
        /// <summary>
        /// Read-only from outside: the value comes from the Inspector, and the view strategy reads
        /// it as the delay for ShowBubbleMessage.
        /// </summary>
        public float StartShowDelay { 
            get { return startShowDelay; }  
            private set { startShowDelay = value; } }
        #endregion

        #region PublicMethods
        public string GetNewMessageText()
        {
            // Random.Range with int arguments excludes the upper bound, so with four entries it
            // yields an index from 0 to 3; an empty list would make the indexer throw.
            return bubbleMessageCollection[UnityEngine.Random.Range(0, bubbleMessageCollection.Count)];
        }

        public void SetMessageButtonEvent(UnityAction action)
        {
        }

        public void SetRaycastTargetOnAvatarImageRaycast(bool isActive)
        {
        }

        public void SetBubbleMessageActive(bool setActive)
        {
        }

        public void SetBubbleMessageText(string messageText)
        {
            // Every text, including the empty string ClearPanel sends, passes through
            // TextHelper.RemoveNewLines before reaching the label.
            bubbleMessageText.text = TextHelper.RemoveNewLines(messageText);
        }

        public void ShowBubbleMessage(float delayTime = 0)
        {
        }

        /// <summary>
        /// ShowBioInfo and HideBioInfo only toggle the panel's GameObject; bioInfoImage is not
        /// touched here.
        /// </summary>
        public void ShowBioInfo()
        {
            bioInfoPanel.SetActive(true);
        }
        
        public void HideBioInfo()
        {
            bioInfoPanel.SetActive(false);
        }
        #endregion
    }
}

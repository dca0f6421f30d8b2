/*
 * Lays out the fullscreen talk screen. The character wrapper is moved under a pivot and reset, the
 * given avatar is parented under that wrapper, and text goes to the speech bubble, either at once
 * or animated. Only one avatar is kept.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialFullscreenTalkScreenUI : MonoBehaviour
    {
        [SerializeField]
        private Transform characterPivotChat;
        [SerializeField]
        private Transform characterWrapperPivot;
        private GameObject currentCharacterAvatar;
        [SerializeField]
        private StaffSpeechBubbleController staffSpeechBubble;
        [SerializeField]
        private TalkButtonsPanelManager talkButtonsPanelManager;
        
        public void SetCharacterAvatarChatPosition(){
            SetCharacterAvatarPosition(characterPivotChat);
        }

        /// <summary>
        /// Resetting local position and scale lets the new parent pivot alone decide where the
        /// wrapper sits and how large it is.
        /// </summary>
        private void SetCharacterAvatarPosition(Transform pivot){
            characterWrapperPivot.SetParent(pivot);
            characterWrapperPivot.localPosition = Vector3.zero;
            characterWrapperPivot.localScale = Vector3.one;
            characterWrapperPivot.gameObject.SetActive(true);
        }
        
        public void SetCharacterAvatar(GameObject characterAvatar)
        {
            if (currentCharacterAvatar != null)
            {
                Destroy(currentCharacterAvatar);
                currentCharacterAvatar = null;
            }

            // The passed object itself is reparented, not copied. The UI then owns it and destroys
            // it when another avatar is set.
            currentCharacterAvatar = characterAvatar;

            currentCharacterAvatar.transform.SetParent(characterWrapperPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;
            currentCharacterAvatar.SetActive(true);
        }

        public void SetStaffSpeechBubbleInstant(string textTerm)
        {
            staffSpeechBubble.SetSpeechBubbleInstant(textTerm);
        }

        public void SetStaffSpeechBubbleAnimated(string textTerm)
        {
            staffSpeechBubble.SetSpeechBubbleAnimated(textTerm);
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            return talkButtonsPanelManager;
        }

        public void SetTalkButtonActive(bool setActive)
        {
            talkButtonsPanelManager.gameObject.SetActive(setActive);
        }
    }
}

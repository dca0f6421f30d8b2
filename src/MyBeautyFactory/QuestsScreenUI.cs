/*
 * MonoBehaviour that holds references to each part of the quests screen and exposes single-purpose
 * setters for them, so view strategies can switch the screen between a chat layout and a backlog
 * layout. Each layout has its own title panel, title Localize, facility icon and avatar pivot. A
 * single shared avatar wrapper is reparented to whichever pivot is chosen. The spawned avatar is
 * kept in currentCharacterAvatar so later calls can keep it or replace it. The chapters scroll
 * position is applied by a coroutine that keeps the screen transparent for a few frames first.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScriptableObjectArchitecture;
using System.Collections;

namespace MyBeautyFactory{

    public class QuestsScreenUI : MonoBehaviour
    {
        /// <summary>
        /// Set to zero while the chapter scroll position is being applied, then back to one.
        /// </summary>
        [SerializeField]
        private CanvasGroup alphaCanvas;

        [SerializeField]
        private Transform characterPivotChat;

        [SerializeField]
        private Transform characterPivotBacklog;

        /// <summary>
        /// Sole parent of the avatar instance; it is moved between the chat and backlog pivots
        /// rather than one avatar being kept per layout.
        /// </summary>
        [SerializeField]
        private Transform characterWrapperPivot;

        [SerializeField]
        public ChapterPanelsScrollManager chapterPanelsScrollManager;

        [SerializeField]
        private ButtonUI closeButton;

        [SerializeField]
        private ButtonUI2 confirmChapterButton;
        
        [SerializeField]
        private Image facilityIconChat;

        [SerializeField]
        private Image facilityIconBacklog;

        [SerializeField]
        private Localize screenTitleLocChat;

        [SerializeField]
        private Localize screenTitleLocBacklog;

        [SerializeField]
        private GameObject screenTitlePanelChat;

        [SerializeField]
        private GameObject screenTitlePanelBacklog;

        [SerializeField]
        private StaffPrtraitsScrollPanelManager staffPrtraitsScrollPanel;

        [SerializeField]
        private StaffSpeechBubbleController staffSpeechBubble;

        [SerializeField]
        private ScrollRect chaptersScrollRect;

        [SerializeField]
        private TalkButtonsPanelManager talkButtonsPanelManager;

        [SerializeField]
        private TasksScrollPanelManager tasksScrollPanelManager;

		/// <summary>
		/// Avatar spawned from the last accepted prefab; it stays null until SetCharacterAvatar
		/// first receives a non-null prefab.
		/// </summary>
		private GameObject currentCharacterAvatar;

		public void SetQuestsScreenActive(bool setActive)
		{
			gameObject.SetActive(setActive);
		}

        public void SetCharacterAvatarBacklogActive(bool setActive)
        {
	        characterPivotBacklog.gameObject.SetActive(setActive);
        }

        public void SetCharacterAvatarChatActive(bool setActive)
        {
	        characterPivotChat.gameObject.SetActive(setActive);
        }

        public void SetCloseButtonActive(bool setActive)
        {
            closeButton.SetButtonActive(setActive);
        }

        public void SetConfirmChapterButtonActive(bool setActive)
        {
            confirmChapterButton.SetButtonActive(setActive);
        }

        public void SetStaffPrtraitsScrollPanelActive(bool setActive)
        {
            staffPrtraitsScrollPanel.SetScrollPanelActive(setActive);
        }

        public void SetStaffSpeechBubbleActive(bool setActive)
        {
            staffSpeechBubble.SetSpeechBubbleActive(setActive);
        }

        public void SetChapterPanelsScrollManagerActive(bool setActive)
        {
            chapterPanelsScrollManager.gameObject.SetActive(setActive);
        }

        public void SetTalkButtonsPanelManagerActive(bool setActive)
        {
            talkButtonsPanelManager.gameObject.SetActive(setActive);
        }

        public void SetTasksScrollPanelManagerActive(bool setActive)
        {
            tasksScrollPanelManager.gameObject.SetActive(setActive);
        }

        public void SetScreenTitlePanelChatActive(bool setActive)
        {
            screenTitlePanelChat.SetActive(setActive);
        }

        public void SetScreenTitlePanelBacklogActive(bool setActive)
        {
            screenTitlePanelBacklog.SetActive(setActive);
        }

        public void SetCharacterAvatarBacklogPosition()
        {
            SetCharacterAvatarPosition(characterPivotBacklog);
        }

        public void SetCharacterAvatarChatPosition()
        {
            SetCharacterAvatarPosition(characterPivotChat);
        }

        /// <summary>
        /// SetParent keeps the wrapper's world transform, so local position and scale are reset
        /// afterwards to seat it exactly on the pivot at unit scale. The wrapper is also
        /// reactivated in case it was hidden.
        /// </summary>
        private void SetCharacterAvatarPosition(Transform pivot)
        {
            characterWrapperPivot.SetParent(pivot);
            characterWrapperPivot.localPosition = Vector3.zero;
            characterWrapperPivot.localScale = Vector3.one;
            characterWrapperPivot.gameObject.SetActive(true);
        }

        /// <summary>
        /// A null prefab leaves everything unchanged. With destroyAtInit true, the current avatar
        /// is destroyed and a new one is made; Unity defers Destroy to the end of the frame, so
        /// both exist under the wrapper for that frame. With false, an existing avatar is kept even
        /// if the prefab differs, and only an empty slot is filled.
        /// </summary>
        public void SetCharacterAvatar(GameObject characterAvatar, bool destroyAtInit = true)
        {
            if(characterAvatar != null)
            {
                if (destroyAtInit)
                {
                    if (currentCharacterAvatar != null)
                        Destroy(currentCharacterAvatar);

                    InstantiateAvatarGameObject(characterAvatar);
                }
                else
                {
                    if (currentCharacterAvatar == null)
                        InstantiateAvatarGameObject(characterAvatar);
                }
            }
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetOnClickAction(onClick, false);
        }

        public void SetConfirmButton(ButtonUI2Data data)
        {
            confirmChapterButton.SetButton(data);
        }

        public void SetStaffSpeechBubble(string text)
        {
            staffSpeechBubble.SetSpeechBubbleInstant(text);
        }

        public void SetFacilityIconChat(Sprite icon)
        {
            facilityIconChat.sprite = icon;
        }

        public void SetFacilityIconBacklog(Sprite icon)
        {
            facilityIconBacklog.sprite = icon;
        }

        public void SetScreenTitleLocChat(string key)
        {
            // SetTerm makes the I2 Localize component treat the string as a term key and show its
            // translation.
            screenTitleLocChat.SetTerm(key);
        }

        public void SetScreenTitleLocBacklog(string key)
        {
            screenTitleLocBacklog.SetTerm(key);
        }

        private void InstantiateAvatarGameObject(GameObject characterAvatar)
        {
            // The position passed here is a world position, so local position and scale are reset
            // afterwards to remove the prefab's root offsets. The instance is also activated in
            // case the prefab was saved inactive.
            currentCharacterAvatar = Instantiate(characterAvatar, new Vector3(0f, 0f, 0f), Quaternion.identity, characterWrapperPivot);
            currentCharacterAvatar.transform.SetParent(characterWrapperPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;
            currentCharacterAvatar.SetActive(true);
        }

        public StaffPrtraitsScrollPanelManager GetStaffPrtraitsScrollPanel()
        {
            return staffPrtraitsScrollPanel;
        }

        public ChapterPanelsScrollManager GetChapterPanelsScrollManager()
        {
            return chapterPanelsScrollManager;
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            return talkButtonsPanelManager;
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager()
        {
            return tasksScrollPanelManager;
        }

        public ButtonUI2 GetConfirmChapterButton()
        {
            return confirmChapterButton;
        }

        public void SetChaptersScrollRectScrollVerticalPosition(float value)
        {
            // Unity cannot start a coroutine on an inactive object, so the call is skipped
            // entirely in that case and the value is not stored for later.
            if(this.gameObject.activeInHierarchy)
                StartCoroutine(SetChapterScrollPositionCoroutine(value));
        }

        private IEnumerator SetChapterScrollPositionCoroutine(float value)
        {
            // Keeps the screen transparent for four rendered frames, then restores alpha and sets
            // the position in the same frame. As a result, the screen is never drawn at the old
            // scroll position.
            alphaCanvas.alpha = 0f;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            alphaCanvas.alpha = 1f;
            chaptersScrollRect.verticalNormalizedPosition = value;
        }
    }
}

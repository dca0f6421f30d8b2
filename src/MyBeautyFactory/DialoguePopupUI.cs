/*
 * Holds the parts of the dialogue popup and shows, hides or fills them on request, so view
 * strategies can build each layout from these calls. At most one instantiated character avatar is
 * tracked at a time. The panel managers and the speech bubble are handed out so callers can drive
 * them directly.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class DialoguePopupUI : MonoBehaviour
    {
        [SerializeField] private Transform characterPivot;
        [SerializeField] private RectTransform staffSpeechBubbleRect;
        [SerializeField] private ButtonUI2 confirmButton;
        [SerializeField] private Localize titleLoc;
        [SerializeField] private Image facilityIcon;
        [SerializeField] private TalkButtonsPanelManager talkButtonsPanelManager;
        [SerializeField] private TasksScrollPanelManager tasksScrollPanelManager;
        [SerializeField] private StaffSpeechBubbleController staffSpeechBubble;

        /// <summary>
        /// The avatar instance created here; it stays null until a non-null avatar prefab is first
        /// passed in.
        /// </summary>
        private GameObject currentCharacterAvatar;

        public void SetFacilityIconActive(bool setActive)
        {
            facilityIcon.gameObject.SetActive(setActive);
        }

        public void SetTalkButtonsPanelActive(bool setActive)
        {
            StartCoroutine(SetTalkButtonActiveDelayed(setActive));
        }

        /// <summary>
        /// The panel is turned off at once and set to the requested state one frame later. Even a
        /// request to show an already visible panel therefore hides it for a frame and then
        /// re-enables it.
        /// </summary>
        private IEnumerator SetTalkButtonActiveDelayed(bool setActive)
        {
            talkButtonsPanelManager.gameObject.SetActive(false);
            yield return null;
            talkButtonsPanelManager.gameObject.SetActive(setActive);
        }

        public void SetTasksScrollPanelActive(bool setActive)
        {
            tasksScrollPanelManager.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// A null prefab changes nothing. With destroyAtInit true, any existing avatar is destroyed
        /// and replaced. With false, an existing avatar stays, and a new one is made only when none
        /// exists yet.
        /// </summary>
        public void SetCharacterAvatar(GameObject characterAvatar, bool destroyAtInit = true)
        {
            if (characterAvatar != null)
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

        private void InstantiateAvatarGameObject(GameObject characterAvatar)
        {
            // This Instantiate overload treats the position as world space, so the local position
            // and scale are reset below to seat the avatar exactly on characterPivot.
            currentCharacterAvatar = Instantiate(characterAvatar, new Vector3(0f, 0f, 0f), Quaternion.identity, characterPivot);
            currentCharacterAvatar.transform.SetParent(characterPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;
            // Activates the copy, so a prefab stored inactive still shows.
            currentCharacterAvatar.SetActive(true);
        }

        public void SetConfirmButtonActive(bool setActive)
        {
            confirmButton.SetButtonActive(setActive);
        }

        public void SetConfirmButton(ButtonUI2Data buttonData)
        {
            confirmButton.SetButton(buttonData);
        }

        public void SetTitleLoc(string term)
        {
            titleLoc.SetTerm(term);
        }

        public void SetFacilityIcon(Sprite icon)
        {
            facilityIcon.sprite = icon;
        }

        public void SetStaffSpeechBubblePivot(Vector2 pivotPosition, float Yposition)
        {
            staffSpeechBubbleRect.pivot = pivotPosition;
            // Only y changes; x and z of the local position are kept.
            staffSpeechBubbleRect.localPosition = new Vector3(staffSpeechBubbleRect.localPosition.x, Yposition, staffSpeechBubbleRect.localPosition.z);
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            return talkButtonsPanelManager;
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager()
        {
            return tasksScrollPanelManager;
        }

        public StaffSpeechBubbleController GetStaffSpeechBubble()
        {
            return staffSpeechBubble;
        }
    }
}

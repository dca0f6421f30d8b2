/*
 * Holds serialized references to the story popup's widgets and applies values to them one setter
 * at a time. StoryPopupViewStrategy calls these setters, and StoryPopupController forwards to some
 * of them. The component owns one instantiated character avatar under characterPivot, tracked so
 * that later calls can replace or keep it. Changes to the chapter scroll position are delayed by a
 * coroutine that hides the popup through alphaCanvas for four frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
namespace MyBeautyFactory
{
    /// <summary>
    /// This class contains the external references to the UI elements that make up the story popup
    /// as well as functions to drive their functionality.
    /// </summary>
    public class StoryPopupUI : MonoBehaviour
    {

        [SerializeField] CanvasGroup alphaCanvas;

        [SerializeField] ScrollRect chaptersScrollRect;
        [SerializeField] GameObject moreChaptersInfo;

        [SerializeField] Transform characterPivot;

        [SerializeField] ButtonUI closeButton;
        [SerializeField] ToggleUI storyToggle;
        [SerializeField] ToggleUI backlogToggle;

        [SerializeField] Localize titleLoc;
        [SerializeField] Image facilityIcon;

        [SerializeField] StaffPrtraitsScrollPanelManager staffPortraitsScrollPanel;

        [SerializeField] public ChapterPanelsScrollManager chapterPanelsScrollManager;

        /// <summary>
        /// The only avatar instance this component tracks, which stays null until the first
        /// instantiation.
        /// </summary>
        GameObject currentCharacterAvatar;

        public void SetMoreChaptersInfoActive(bool setActive)
        {
            moreChaptersInfo.SetActive(setActive);
        }

        public void SetChapterPanelsScrollActive(bool setActive)
        {
            chapterPanelsScrollManager.SetScrollPanelActive(setActive);
        }

        public void SetCharacterAvatar(GameObject characterAvatar, bool destroyAtInit = true)
        {
            // A null prefab leaves any current avatar in place, even when destroyAtInit is true.
            if (characterAvatar != null)
            {
                // True replaces the shown avatar, while false creates one only if none exists, so
                // a different prefab is ignored while an avatar is shown.
                if (destroyAtInit)
                {
                    if (currentCharacterAvatar != null)
                    {
                        // Unity's Destroy takes effect at the end of the frame, so the old avatar
                        // still exists alongside the new one until then.
                        Destroy(currentCharacterAvatar);
                    }
                    InstantiateAvatarGameObject(characterAvatar);
                } else
                {
                    if (currentCharacterAvatar == null)
                    {
                        InstantiateAvatarGameObject(characterAvatar);
                    }
                }
            }
        }

        void InstantiateAvatarGameObject(GameObject characterAvatar)
        {
            currentCharacterAvatar = Instantiate(characterAvatar, new Vector3(0f, 0f, 0f), Quaternion.identity, characterPivot);
            // Instantiate with a parent keeps world placement, so the local position and scale are
            // reset to sit the avatar at the pivot origin at unit size.
            currentCharacterAvatar.transform.SetParent(characterPivot);
            currentCharacterAvatar.transform.localPosition = Vector3.zero;
            currentCharacterAvatar.transform.localScale = Vector3.one;
            currentCharacterAvatar.SetActive(true);
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick, null);
        }

        public void SetStoryToggle(UnityAction<bool> onToggle)
        {
            storyToggle.SetToggle(onToggle, true);
        }

        public void SetBacklogToggle(UnityAction<bool> onToggle)
        {
            backlogToggle.SetToggle(onToggle, false);
        }

        public void SetTitleLoc(string term)
        {
            titleLoc.SetTerm(term);
        }

        public void SetFacilityIcon(Sprite icon)
        {
            facilityIcon.sprite = icon;
        }

        public StaffPrtraitsScrollPanelManager GetStaffPortraitsScrollPanel()
        {
            return staffPortraitsScrollPanel;
        }
        public ChapterPanelsScrollManager GetChapterPanelsScrollManager()
        {
            return chapterPanelsScrollManager;
        }

        public void SetChaptersScrollRectScrollVerticalPosition(float value)
        {
            // Unity cannot start a coroutine on an inactive object, so the request is silently
            // dropped while the popup is hidden.
            if (this.gameObject.activeInHierarchy)
            {
                this.StartCoroutine(SetChapterScrollPositionCoroutine(value));    
            }
        }

        // setting scroll position in the middle of a frame causes the content panel to jump offscreen for a single frame
        // the ui is hidden for a few frames before the scroll position is applied
        IEnumerator SetChapterScrollPositionCoroutine(float value)
        {
            alphaCanvas.alpha = 0f;
            // Each yield waits one frame, so the popup stays transparent for four frames.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            alphaCanvas.alpha = 1f;
            
            // The position is set in the same frame that alpha returns to 1, before that frame
            // renders.
            chaptersScrollRect.verticalNormalizedPosition = value;
        }
    }
}

/*
 * Plain holder of what the story popup shows and the callbacks it wires up.
 */
using UnityEngine;
using UnityEngine.Events;
using SmartUI;

namespace MyBeautyFactory
{
    public class StoryPopupData
    {
        public StoryPopupViewStrategy viewStrategy;
        public GameObject characterAvatar;
        /// <summary>
        /// Passed to the UI as destroyAtInit, where false keeps an avatar that is already shown.
        /// </summary>
        public bool resetAvatar = true;

        public string titleTerm = "-";

        public UnityAction onCloseButtonClick;
        public UnityAction<bool> onStoryBookmarkToggle;
        public UnityAction<bool> onBacklogBookmarkToggle;

        public Sprite facilityIconSprite;
    }
}

/*
 * Input for one chapter card, read by the chapter strategies: texts, visibility flags, button data
 * and the strategy that chooses the layout.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ChapterPanelData
    {
        /// <summary>
        /// Every visibility flag starts true, so a section shows unless the caller sets its flag to
        /// false.
        /// </summary>
        public bool isBacklogActive = true;
        
        public bool isEpilogueActive = true;
        public bool isInProgressTextActive = true;
        public bool isTeaserActive = true;
        public bool isThxBacklogActive = true;
        
        public string chapterEpilogue = string.Empty;
        public string chapterInProgress = string.Empty;
        public string chapterTeaser = string.Empty;
        public string chapterTitle = string.Empty;
        
        public Sprite facilityIconSprite;

        public UnityAction onTasksCompletedButtonClick;
        public ButtonUI2Data startChapterButtonData;
          
        public string staffNameKey = string.Empty;
        
        public ChapterPanelViewStrategy viewStrategy;
    }
}

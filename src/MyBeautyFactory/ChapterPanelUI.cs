/*
 * Holds the widgets of one chapter card and offers small setters that the chapter strategies call:
 * on/off toggles for each section, text setters, button wiring, and getters for the three nested
 * scroll lists. It keeps no state beyond its serialized references, so what is visible depends on
 * the order in which a strategy makes its calls.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ChapterPanelUI : MonoBehaviour
    {
        [SerializeField] private BacklogBubblesScrollPanelManager backlogBubblesScrollPanelManager;
        [SerializeField] private TextMeshProUGUI chapterEpilogue;
        [SerializeField] private TextMeshProUGUI chapterInProgressInfo;
        [SerializeField] private GameObject chapterInProgressPanel;
        [SerializeField] private GameObject chapterLockedPanel;
        
        [SerializeField] private TextMeshProUGUI chapterTeaser;
        [SerializeField] private TextMeshProUGUI chapterTitle;
        [SerializeField] private RequirementsScrollPanelManager requirementsScrollPanelManager;
        [SerializeField] private ButtonUI2 startChapterButton;
        
        [SerializeField] private LocalizationParamsManager startChapterButtonLabelParamLoc;
        
        /// <summary>
        /// These two fields are public as well as serialized, so other code can reach them directly
        /// instead of going through the setters.
        /// </summary>
        [SerializeField] public GameObject startChapterButtonPanel;
        [SerializeField] public ButtonUI tasksCompletedButton;
        [SerializeField] private GameObject tasksCompletedPanel;
        [SerializeField] private TasksScrollPanelManager tasksScrollPanelManager;
        [SerializeField] private BacklogBubblesScrollPanelManager thxBacklogBubblesScrollPanelManager;
        /// <summary>
        /// Name of the parameter inside the start button's localized label that receives the
        /// translated staff name.
        /// </summary>
        [SerializeField] private string staffNameParamLocTag = "STAFF";

        public void SetPanelActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        public void SetStartChapterButtonPanelActive(bool setActive) {
            startChapterButtonPanel.SetActive(setActive);
        }

        public void SetChapterLockedPanelActive(bool setActive) {
            chapterLockedPanel.SetActive(setActive);
        }

        public void SetChapterInProgressPanelActive(bool setActive) {
            chapterInProgressPanel.SetActive(setActive);
        }

        /// <summary>
        /// Switching the panel on also plays the chapter-completed sound through SoundsController.
        /// So every call with true plays it again, including each re-run of a strategy that enables
        /// the panel. Switching it off is silent, which lets ClearPanel hide the panel without a
        /// sound.
        /// </summary>
        public void SetTasksCompletedPanelActive(bool setActive) {
            tasksCompletedPanel.SetActive(setActive);
            if (setActive) {
                SoundsController.Instance.PlayChapterCompleted();
            }
        }

        public void SetChapterEpilogueActive(bool setActive) {
            // Toggles only the text object, so text already set is kept while it is hidden.
            chapterEpilogue.gameObject.SetActive(setActive);
        }
        
        public void SetBacklogBubblesScrollPanelActive(bool setActive) {
            backlogBubblesScrollPanelManager.gameObject.SetActive(setActive);
        }
        
        public void SetThxBacklogBubblesScrollPanelActive(bool setActive) {
            thxBacklogBubblesScrollPanelManager.gameObject.SetActive(setActive);
        }

        public void SetChapterTeaserActive(bool setActive) {
            chapterTeaser.gameObject.SetActive(setActive);
        }

        public void SetChapterInProgressInfoActive(bool setActive) {
            chapterInProgressInfo.gameObject.SetActive(setActive);
        }

        public void SetChapterTitle(string titleText) {
            chapterTitle.text = titleText;
        }

        public void SetChapterTeaser(string infoText) {
            chapterTeaser.text = infoText;
        }

        public void SetChapterInProgressInfo(string infoText) {
            chapterInProgressInfo.text = infoText;
        }

        public void SetChapterEpilogue(string epilogueText) {
            chapterEpilogue.text = epilogueText;
        }

        public void SetStartChapterButton(ButtonUI2Data data) {
            startChapterButton.SetButton(data);
        }

        /// <summary>
        /// The completed-tasks strategy passes onTasksCompletedButtonClick here.
        /// </summary>
        public void SetTasksCompletedButton(UnityAction onClick) {
            tasksCompletedButton.SetButton(onClick);
        }

        /// <summary>
        /// Looks up staffNameKey as an I2 Localization term and writes the translation into the
        /// label parameter named by staffNameParamLocTag, which defaults to STAFF.
        /// </summary>
        public void SetStartChapterButtonLabelParamLoc(string staffNameKey) {
            startChapterButtonLabelParamLoc.SetParameterValue(staffNameParamLocTag,
                LocalizationManager.GetTermTranslation(staffNameKey));
        }

        /// <summary>
        /// These getters hand out the nested scroll lists so that ChapterPanelController can pass
        /// them on to the code that fills them.
        /// </summary>
        public BacklogBubblesScrollPanelManager GetBacklogBubblesScrollPanelManager() {
            return backlogBubblesScrollPanelManager;
        }
        
        public BacklogBubblesScrollPanelManager GetThxBacklogBubblesScrollPanelManager() {
            return thxBacklogBubblesScrollPanelManager;
        }

        public RequirementsScrollPanelManager GetRequirementsScrollPanelManager() {
            return requirementsScrollPanelManager;
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager() {
            return tasksScrollPanelManager;
        }
    }
}

/*
 * Shows a badge for a story task and animates an info panel each time the linked StoryAction
 * reports progress. SetBadge sets the static look from TaskBadgeData and moves the single
 * onActionProgress subscription to the new action. Progress that arrives while the HUD is hidden
 * is deferred to a one-shot UIManager.onShowHUD handler. The text change is registered as an exit
 * action with TaskIndicatorIdleStateBehaviour, so it runs when the animator leaves that
 * behaviour's state, and then it removes itself. OnDestroy detaches both handlers.
 */
using System;
using Hospital.Story;
using Hospital.Story.Actions;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class TaskBadgeController : MonoBehaviour
    {
        [SerializeField] Animator badgeAnimator;
        [SerializeField] TMPro.TextMeshProUGUI taskInfoText;
        [SerializeField] Localize taskInfoLocalize;
        [SerializeField] GameObject checkmark;
        [SerializeField] GameObject taskInfoPanel;
        [SerializeField] Image badgeBg;
        [SerializeField] Sprite incompleteBgSprite;
        [SerializeField] Sprite completeBgSprite;

        [SerializeField] string showTaskProgressInfoTrigger = "ShowProgress";
        [SerializeField] string showTaskCompleteInfoTrigger = "ShowComplete";
        [TermsPopup] [SerializeField] string taskCompleteTerm = string.Empty;

        /// <summary>
        /// The action whose progress events drive the animation; each SetBadge call replaces it.
        /// </summary>
        StoryAction relatedStoryAction = null;
        
        void OnDestroy()
        {
            UnsubscribeFromStoryActionProgressUpdate();
            
            UIManager.onShowHUD -= ShowStoryTaskInfoWhenHUDVisible;
        }

        public Animator GetAnimator()
        {
            return badgeAnimator;
        }
        
        public void SetBadgeActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        void SetCheckmarkActive(bool setActive)
        {
            checkmark.SetActive(setActive);
        }

        void SetTaskInfoPanelActive(bool setActive)
        {
            taskInfoPanel.SetActive(setActive);
        }

        void SetBgSprite(Sprite bgSprite)
        {
            badgeBg.sprite = bgSprite;
        }

        public void SetBadge(TaskBadgeData badgeData)
        {
            SetBadgeActive(false);
            SetTaskInfoPanelActive(false);
            // The animator stays off, so the badge shows a static state until the first progress
            // event.
            badgeAnimator.enabled = false;

            // For example, 2 of 5 gives the incomplete look, while 5 of 5 or 6 of 5 gives the
            // complete look.
            if (badgeData.currentProgress < badgeData.requiredProgress)
            {
                SetCheckmarkActive(false);
                SetBgSprite(incompleteBgSprite);
            }
            else
            {
                SetCheckmarkActive(true);
                SetBgSprite(completeBgSprite);
            }

            // The old action is unsubscribed first so that it no longer calls this badge.
            UnsubscribeFromStoryActionProgressUpdate();
            relatedStoryAction = badgeData.storyAction;
            SubscribeToStoryActionProgressUpdate();

            // A requiredProgress of 0 or less keeps the badge hidden.
            SetBadgeActive(badgeData.requiredProgress > 0);
        }

        void SubscribeToStoryActionProgressUpdate()
        {
            if (relatedStoryAction == null)
                return;

            // Removing first keeps at most one handler even if this runs twice for the same
            // action.
            UnsubscribeFromStoryActionProgressUpdate();

            relatedStoryAction.onActionProgress += OnStoryActionProgress;
        }

        void UnsubscribeFromStoryActionProgressUpdate()
        {
            if (relatedStoryAction == null)
                return;

            relatedStoryAction.onActionProgress -= OnStoryActionProgress;
        }

        void OnStoryActionProgress()
        {
            if (relatedStoryAction == null)
                return;

            if (!UIManager.IsHudVisible())
            {
                // Removing before adding leaves a single pending handler however many events
                // arrive while the HUD is hidden.
                UIManager.onShowHUD -= ShowStoryTaskInfoWhenHUDVisible;
                UIManager.onShowHUD += ShowStoryTaskInfoWhenHUDVisible;
                return;
            }

            ShowStoryTaskInfo();
        }

        void ShowStoryTaskInfoWhenHUDVisible()
        {
            ShowStoryTaskInfo();

            // avoid double progress info being shown
            UIManager.onShowHUD -= ShowStoryTaskInfoWhenHUDVisible;
        }

        void ShowStoryTaskInfo()
        {
            SetTaskInfoPanelActive(true);
            badgeAnimator.enabled = true;
            // Clears a trigger left over from an earlier event, so it cannot fire a second
            // transition.
            ClearAnimatorTriggers();
            
            // The action's live Progress and Amount decide the branch, not the values in
            // TaskBadgeData.
            if (relatedStoryAction.Progress < relatedStoryAction.Amount)
            {
                // These are captured now, so the text shows the count at this event even if more
                // progress arrives before the exit.
                var progress = relatedStoryAction.Progress;
                var amount = relatedStoryAction.Amount;
            
                UnityAction updateTextAction = null;
                // The lambda refers to its own variable so that it can unregister itself after one
                // run.
                updateTextAction = () =>
                {
                    taskInfoLocalize.SetTerm("-");
                    taskInfoText.text = string.Format("{0}/{1}", progress, amount);
                    TaskIndicatorIdleStateBehaviour.RemoveExitAction(badgeAnimator, updateTextAction);
                };
                // Each event registers a new lambda, so if several events arrive before the exit,
                // all of them run and the one added last writes the final text.
                TaskIndicatorIdleStateBehaviour.AddExitAction(badgeAnimator, updateTextAction);

                badgeAnimator.SetTrigger(showTaskProgressInfoTrigger);
            }
            else
            {
                UnityAction updateTextAction = null;
                updateTextAction = () =>
                {
                    taskInfoLocalize.SetTerm(taskCompleteTerm);
                    TaskIndicatorIdleStateBehaviour.RemoveExitAction(badgeAnimator, updateTextAction);
                };
                TaskIndicatorIdleStateBehaviour.AddExitAction(badgeAnimator, updateTextAction);

                badgeAnimator.SetTrigger(showTaskCompleteInfoTrigger);
            }
        }

        void ClearAnimatorTriggers()
        {
            badgeAnimator.ResetTrigger(showTaskProgressInfoTrigger);
            badgeAnimator.ResetTrigger(showTaskCompleteInfoTrigger);
        }
    }
}

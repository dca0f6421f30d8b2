/*
 * Builds and animates a staff portrait: an avatar instance under a pivot, task badges placed on
 * fixed parent slots by count, a chapter badge, and a gift image with an Animator once every task
 * is complete. It subscribes to one StoryChapter at a time. Chapter-complete and task-progress
 * events play avatar animations at once when the HUD is visible; otherwise they wait for
 * UIManager.onShowHUD and then unsubscribe. The gift trigger fires through the badges' exit
 * actions registered with ShowTaskCompleteStateController. OnDestroy removes its chapter and HUD
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Hospital.Story;
using MireTra;

namespace MyBeautyFactory
{
	public class StaffPortraitUI : MonoBehaviour
	{

        [SerializeField] private TaskBadgeController taskBadgePrefab;
		[SerializeField] private GameObject newChapterIndicator;
		[SerializeField] private Transform avatarPivot;
		[SerializeField] private Transform[] taskBadgeParents;
		[SerializeField] private ButtonUI staffPortraitButton;
		[SerializeField] private ChapterIndicatorController chapterIndicator;

		[SerializeField] private Animator portraitAnimator;
		[SerializeField] private GameObject giftImage;
		[SerializeField] private GameObject taskIndicatorsWrapper;

		private StaffAvatarUI currentStaffAvatar;
		private StoryChapter currentStoryChapter;
		private UnityEngine.Events.UnityAction onTaskCompletedAnimationEnd;
		/// <summary>
		/// Badge instances from the last SetTaskBadges call, destroyed and replaced on the next
		/// one.
		/// </summary>
		private List<TaskBadgeController> taskBadges = new List<TaskBadgeController>();

		/// <summary>
		/// Trigger parameter names on portraitAnimator: the idle trigger is set while rendering
		/// completed tasks, the complete trigger by ShowGiftAnimation, and the bounce trigger on
		/// chapter completion.
		/// </summary>
		[SerializeField] private string tasksCompleteBounceTrigger = "TasksCompleteBounce";
		[SerializeField] private string tasksCompleteTrigger = "TasksComplete";
		[SerializeField] private string tasksCompleteIdleTrigger = "TasksCompleteIdle";
		
		
		private void OnDestroy() {
			UnsubscribeFromChapter();

			UIManager.onShowHUD -= ShowChapterCompleteAnimationWhenHUDVisible;
			UIManager.onShowHUD -= ShowChapterProgressAnimationWhenHUDVisible;
		}


		public void SetPortraitActive(bool setActie)
		{
			gameObject.SetActive(setActie);
		}
		
		
		public void SetGiftImageActive(bool setActie)
		{
			if (giftImage == null)
			{
				return;
			}
			
			giftImage.SetActive(setActie);
		}
		

		public void SetTaskIndicatorsWrapperActive(bool setActie)
		{	
			if (taskIndicatorsWrapper == null)
			{
				return;
			}
			
			taskIndicatorsWrapper.SetActive(setActie);
		}


		public void SetPortraitAnimatorEnabled(bool enabled)
		{
			if(portraitAnimator == null)
			{
				return;
			}

			portraitAnimator.enabled = enabled;
		}

		public void SetPortraitAnimatorTrigger(string trigger)
		{
			if(portraitAnimator == null)
			{
				return;
			}

			portraitAnimator.SetTrigger(trigger);
		}


		public void SetStaffPortraitButton(UnityEngine.Events.UnityAction onClickAction, bool isInteractable = true, bool isBouncing = false)
		{
			staffPortraitButton.SetButton(onClickAction);
			staffPortraitButton.SetButtonInteractable(isInteractable);
			staffPortraitButton.SetBouncing(isBouncing);
		}
		

		public void SetTaskBadges(List<TaskBadgeData> badgesData)
		{
			// The animator is switched off before the guard, so an early return leaves it
			// disabled; it is turned back on below only when all tasks are complete.
			SetPortraitAnimatorEnabled(false);
        	if(taskBadgeParents == null || taskBadgeParents.Length < 1 || taskBadgePrefab == null)
			{
				return;
			}

			bool bTasksAreComplete = AreTasksComplete(badgesData);

			//if tasks are complete then show the animated treasure chest or gift box; also hide the task indicators
			SetGiftImageActive(bTasksAreComplete);
			// The gift's scale is set back to (1,1,1) on every render, overriding any scale an
			// earlier animation left on it.
			if (giftImage != null)
			{
				giftImage.transform.localScale = new Vector3(1, 1, 1);
			}

			SetTaskIndicatorsWrapperActive(!bTasksAreComplete);

			// if tasks are complete show the animator
			if (bTasksAreComplete)
			{
				SetPortraitAnimatorEnabled(true);
				SetPortraitAnimatorTrigger(tasksCompleteIdleTrigger);
			}

			// Earlier badges are destroyed before new ones are made, so repeated renders do not
			// stack badges.
			ClearTaskBadges();

			for (int i = 0; i < badgesData.Count; ++i)
			{
				TaskBadgeController newBadge = Instantiate(taskBadgePrefab);
				// GetTaskBadgeParent picks the slot from the total count and this index; local
				// scale and position are then reset so the badge sits at the slot's origin at unit
				// scale.
				newBadge.transform.SetParent(GetTaskBadgeParent(badgesData.Count, i));
				newBadge.transform.localScale = new Vector3(1, 1, 1);

				newBadge.transform.localPosition = new Vector3(0, 0, 0);

				newBadge.SetBadge(badgesData[i]);

				// The lambda reads onTaskCompletedAnimationEnd when the badge animation exits, not
				// now, so a ShowGiftAnimation handler added later by OnStoryChapterComplete still
				// runs.
				ShowTaskCompleteStateController.AddExitAction(newBadge.GetAnimator(), () => { if (onTaskCompletedAnimationEnd != null) { onTaskCompletedAnimationEnd(); } } );

				
				taskBadges.Add(newBadge);

			}
		}


		/// <summary>
		/// Example: progress 3/3 and 1/2 returns false at the second badge, while 3/3 and 2/2
		/// returns true. A null or empty list counts as incomplete, so the gift stays hidden.
		/// </summary>
		private bool AreTasksComplete(List<TaskBadgeData> badgesData)
		{
			if (badgesData == null || badgesData.Count == 0)
			{
				return false;
			}
			
			for (int i = 0; i < badgesData.Count; i++)
			{
				if (badgesData[i].currentProgress < badgesData[i].requiredProgress)
				{
					return false;
				}
			}
			
			return true;
		}

		
		public void SetChapterIndicator(ChapterIndicatorController.BadgeType badgeType, int chapterNo = 0)
		{
			if (chapterIndicator == null)
			{
				return;
			}

			chapterIndicator.SetBadge(badgeType, chapterNo);
		}

		/// <summary>
		/// Any earlier avatar is destroyed first, so only one exists under avatarPivot, and the
		/// prefab needs a StaffAvatarUI component for SetAvatar to be reached. Its local position
		/// is zeroed after parenting, so it sits on the pivot wherever the pivot is in the world.
		/// </summary>
		public void SetStaffAvatar(GameObject staffAvatar, StaffAvatarData avatarData)
		{
			if (currentStaffAvatar != null)
			{
                Destroy(currentStaffAvatar.gameObject);
			}

			currentStaffAvatar = Instantiate(staffAvatar, new Vector3(0, 0, 0), Quaternion.identity, avatarPivot).GetComponent<StaffAvatarUI>();
			currentStaffAvatar.transform.localScale = new Vector3(1, 1, 1);
			currentStaffAvatar.transform.localPosition = Vector3.zero;
			currentStaffAvatar.SetAvatar(avatarData);
		}

		
		public void SetNewChapterIndicatorActive(bool setActive)
		{
			if (newChapterIndicator == null)
			{
				return;
			}
			
			newChapterIndicator.SetActive(setActive);
			
		}
		
		
		public void SetChapterIndicatorActive(bool setActive)
		{
			if (chapterIndicator == null)
			{
				return;
			}
			
			chapterIndicator.SetBadgeActive(setActive);
		}
		
		
		private void ClearTaskBadges()
		{
			for (int i = 0; i < taskBadges.Count; i++)
			{
				Destroy(taskBadges[i].gameObject);
			}
			
			taskBadges.Clear();
		}
		

		void UnsubscribeFromChapter() {
		if (currentStoryChapter != null)
			{
				currentStoryChapter.onChapterComplete -= OnStoryChapterComplete;
				currentStoryChapter.onChapterTaskProgress -= OnStoryTaskProgress;
			}
		}

		/// <summary>
		/// Removing first means that calling this twice on the same chapter still leaves a single
		/// subscription of each handler.
		/// </summary>
		void SubscribeToChapter() {
			if (currentStoryChapter != null)
			{
				UnsubscribeFromChapter();
				
				currentStoryChapter.onChapterComplete += OnStoryChapterComplete;
				currentStoryChapter.onChapterTaskProgress += OnStoryTaskProgress;
			}
		}


		/// <summary>
		/// Handlers on a previously set chapter are removed before the new chapter is assigned.
		/// </summary>
		public void SubscribeToRelatedChapter(StoryChapter relatedChapter)
		{
			UnsubscribeFromChapter();
			currentStoryChapter = relatedChapter;
			SubscribeToChapter();
		}
		
		void OnStoryChapterComplete() 
		{
			// Removing before adding keeps ShowGiftAnimation subscribed once, even if the chapter
			// completes more than once.
			onTaskCompletedAnimationEnd -= ShowGiftAnimation;
			onTaskCompletedAnimationEnd += ShowGiftAnimation;

			// With the HUD hidden, the animation waits for the next onShowHUD; the wrapper handler
			// unsubscribes itself after running, so it fires once.
			if (!UIManager.IsHudVisible())
			{
				//Wait for HUD to open. 
				UIManager.onShowHUD += ShowChapterCompleteAnimationWhenHUDVisible;
			}
			else
			{
				ShowChapterCompleteAnimation();
			}
		}


		private void ShowChapterCompleteAnimation()
		{
			if (currentStaffAvatar != null)
			{
				currentStaffAvatar.PlayTaskCompleteAnimation();

                ShowBounceAnimation();
			}
		}

        void ShowChapterCompleteAnimationWhenHUDVisible()
        {
            ShowChapterCompleteAnimation();
            UIManager.onShowHUD -= ShowChapterCompleteAnimationWhenHUDVisible;
        }


		/// <summary>
		/// Same deferral as chapter completion, but it plays only the avatar's progress animation
		/// and adds no gift handler.
		/// </summary>
		void OnStoryTaskProgress() {

			if (!UIManager.IsHudVisible()) 
			{
				//Wait for HUD to open. 
				UIManager.onShowHUD += ShowChapterProgressAnimationWhenHUDVisible;
			} 
			else
			{
				ShowChapterProgressAnimation();
			}
		}


		private void ShowChapterProgressAnimation()
		{
			if (currentStaffAvatar != null)
			{
				currentStaffAvatar.PlayTaskProgressAnimation();
			}
		}
		
		
		void ShowChapterProgressAnimationWhenHUDVisible()
		{
			ShowChapterProgressAnimation();
			UIManager.onShowHUD -= ShowChapterProgressAnimationWhenHUDVisible;
		}


        private void ShowGiftAnimation()
		{
			portraitAnimator.enabled = true;
			portraitAnimator.SetTrigger(tasksCompleteTrigger);
		}

		private void ShowBounceAnimation()
		{
			portraitAnimator.enabled = true;
			portraitAnimator.SetTrigger(tasksCompleteBounceTrigger);
		}

        /// <summary>
        /// Maps count and index to fixed slots: one badge uses slot 2, two use 1 and 3, and three
        /// use 0, 2 and 4, so three badges need at least five parents. Any other count returns
        /// null, leaving the badge unparented.
        /// </summary>
        private Transform GetTaskBadgeParent(int badgesCount, int badgeId)
		{
			
			if (badgesCount == 1)
			{
				return taskBadgeParents[2];
			}
			
			if (badgesCount == 2)
			{
				
				if (badgeId == 0)
				{
					return taskBadgeParents[1];
				}
				
                return taskBadgeParents[3];
			}
			
			
			if (badgesCount == 3)
			{
				
				if (badgeId == 0)
				{
					return taskBadgeParents[0];
				}
				
				
				if (badgeId == 1)
				{
					return taskBadgeParents[2];
				}
				
				return taskBadgeParents[4];
			}
			
			return null;
		}
	}
}

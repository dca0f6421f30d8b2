/*
 * Fills the HUD staff portrait scroll with story chapters and rebuilds it whenever the story
 * raises its Update event. Each rebuild clears the scroll and renders every opened chapter with
 * its quest progress badges. If fewer than three chapters are open, it then adds waiting chapters,
 * highest chapter number first, until three are counted. Each portrait's button routes a click to
 * the story popup, the dialogue popup or a message, depending on the chapter's state. After
 * rendering, it sets the HUD backlog button and raises notifications; Init subscribes, and Reset
 * and OnDestroy unsubscribe.
 */
using System.Collections.Generic;
using System.Linq;
using Hospital;
using Hospital.Story;
using Hospital.Story.States;
using MireTra;
using MyBeautyFactory;
using SmartUI;
using UnityEngine;
using Toggle = UnityEngine.UI.Toggle;

public class StaffPrtraitsScrollInitializer : UIInitializer
{
	[SerializeField]
	private StaffPrtraitsScrollPanelManager staffPrtraitsScrollPanelManager;
	/// <summary>
	/// Cap on counted portraits. Opened chapters are all rendered even beyond it; only waiting
	/// chapters are limited.
	/// </summary>
	private int maxItemsCount = 3;

	public void Init()
	{
		// Hidden at level 1 and below, but the chapters are still refreshed and the subscription
		// is still made.
		gameObject.SetActive(GameState.Get().actualLevel > 1);

		RefreshChapters();

		// Removing before adding keeps a single subscription when Init runs more than once, so one
		// story update does not trigger several rebuilds.
		StoryNotificationCenter.Instance.story.Update -= RefreshChapters;
		StoryNotificationCenter.Instance.story.Update += RefreshChapters;
	}

	/// <summary>
	/// Drops the subscription and empties the scroll; Init must run again to refill the scroll and
	/// resubscribe.
	/// </summary>
	public void Reset()
	{
		StoryNotificationCenter.Instance.story.Update -= RefreshChapters;
		staffPrtraitsScrollPanelManager.ClearScroll();
	}

	public void OnDestroy()
	{
		StoryNotificationCenter.Instance.story.Update -= RefreshChapters;
	}

	/// <summary>
	/// Gets character GameObject with specific tag, if that character card is present in staff scroll. Otherwise returns null.
	/// </summary>
	public GameObject GetCharacterGameObject(StoryCharacter.StoryCharacterTag characterTag)
	{
		// Returns the first view whose chapter character matches, or null when none does, for
		// example when the tutorial condition in RenderSingleChapter skipped that character.
		var views = staffPrtraitsScrollPanelManager.GetViews();
		foreach (var scrollView in views)
		{
			if (scrollView.data.ChapterCharacterTag == characterTag)
				return scrollView.gameObject;
		}
		return null;
	}
	private void RefreshChaptersInstant()
	{
		RefreshChapters();
	}

	private void RefreshChaptersAnimated()
	{
		RefreshChapters();
	}

	/// <summary>
	/// The optional chapter parameter lets this method serve directly as the story Update handler.
	/// </summary>
	private void RefreshChapters(StoryChapter chapter = null)
	{
		staffPrtraitsScrollPanelManager.ClearScroll();
		var openedChapters = ReferenceHolder.Get().storyController.GetAllOpenedChapters();
		var chapterToOpen = ReferenceHolder.Get().storyController.GetChaptersToOpen();
        List<StoryChapter> priorizedChapters = new List<StoryChapter>();

		// Waiting chapters are considered only while fewer than three are open. Example: with two
		// opened chapters and waiting chapters numbered 4, 7 and 5 for other characters, the
		// waiting chapters sort to 7, 5, 4, and the loop below adds only 7, giving three.
		if(openedChapters.Count < maxItemsCount)
        {
            //Remove already opened chapters from waiting chapters
            foreach (var openedChapter in openedChapters)
            {
                // A character that already has an opened chapter is dropped from the waiting set,
                // so that character never gets both kinds of portrait.
                if (chapterToOpen.ContainsKey(openedChapter.ChapterCharacterTag))
                    chapterToOpen.Remove(openedChapter.ChapterCharacterTag);
            }
            //Priorization storychapters by chapter number
            priorizedChapters =
            chapterToOpen.OrderByDescending(kp => kp.Value.ChapterNumber).
            Select(x => x.Value).ToList();
        }

        // Incremented after each render call even when RenderSingleChapter returned early for the
        // tutorial condition, so a skipped chapter still uses up a slot.
        int displayedChapters = 0;

        if (openedChapters != null && openedChapters.Count > 0)
		{
			foreach(var element in openedChapters)
			{
                RenderSingleChapter(element);
                displayedChapters++;
            }
		}


        foreach(var waitingChapter in priorizedChapters)
        {
            if (displayedChapters >= maxItemsCount)
                break;

            RenderSingleChapter(waitingChapter, true);
            displayedChapters++;
        }

		// When fewer than three chapters were open, the dictionary passed here has already had the
		// opened characters removed.
		HandleBacklogButtonVisibility(openedChapters, chapterToOpen);
        NotificationCenter.Instance.HUDCharactersRefreshed.Invoke(new BaseNotificationEventArgs());
	}

	/// <summary>
	/// From level 5 onward, the HUD info button is shown only at exactly level 5 with at most one
	/// opened or waiting chapter in total. The button's animator then gets the idle trigger if the
	/// infographics button was clicked before, or bounce otherwise; below level 5 nothing is
	/// changed.
	/// </summary>
	private void HandleInfographicsCarouselVisibility(List<StoryChapter> openChapters, Dictionary<StoryCharacter.StoryCharacterTag, StoryChapter> chaptersToOpen)
	{
        int carouselAppearanceLevel = 5;
		int displayedChapters = 0;
		if(openChapters != null)
			displayedChapters += openChapters.Count;
		if(chaptersToOpen != null)
			displayedChapters += chaptersToOpen.Count;

		int actualLevel = GameState.Get().actualLevel;

        if (actualLevel >= carouselAppearanceLevel)
		{
			bool showCharPopupButton = (actualLevel == carouselAppearanceLevel)
			                           && !(displayedChapters > 1);

            var hud = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
			hud.SetInfosButtonActive(showCharPopupButton);

			if(showCharPopupButton)
			{
				var button = hud.GetInfoButton();
				var animator = button.gameObject.GetComponentInChildren<Animator>();
				if(animator != null)
				{
					animator.SetTrigger(CacheManager.IsInfographicsButtonClicked() ? "idle" : "bounce");
				}
			}
		}
	}

	/// <summary>
	/// The backlog button is shown only when no chapters are opened or waiting and the level is at
	/// least 5. For example, level 6 with one waiting chapter hides it, and level 6 with none shows
	/// it. Because &amp;&amp; binds tighter than ||, each null check pairs with its own count.
	/// </summary>
	private void HandleBacklogButtonVisibility(List<StoryChapter> openChapters, Dictionary<StoryCharacter.StoryCharacterTag, StoryChapter> chaptersToOpen)
	{
		if(openChapters != null && openChapters.Count > 0 || chaptersToOpen != null && chaptersToOpen.Count > 0 || GameState.Get().actualLevel < 5)
		{
			UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().SetBacklogButtonActive(false);
		}
		else
		{
			UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().SetBacklogButtonActive(true);
		}
	}

	private void RenderSingleChapter(StoryChapter singleChapter, bool toOpen = false)
	{
		// Badges are filled only for opened chapters; a waiting chapter gets an empty list and the
		// canStart badge.
		List<TaskBadgeData> badgesData = new List<TaskBadgeData>();
		var chapterQuests = singleChapter.GetStoryQuests();

		// An opened chapter with no quests keeps inProgress.
		ChapterIndicatorController.BadgeType chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
		if (!toOpen)
		{
			if (chapterQuests != null && chapterQuests.Count > 0)
			{
				// Becomes true as soon as any quest is not Completed, which selects inProgress;
				// only when every quest is completed does the chapter get done.
				bool isEverythingDone = false;
				for (int i = 0; i < chapterQuests.Count; i++)
				{
					TaskBadgeData badgeData = new TaskBadgeData();
					// Each badge reflects only task index 0 of its quest.
					badgeData.currentProgress =
						chapterQuests[i].GetTaskProgress(0);
					badgeData.requiredProgress = chapterQuests[i].GetTaskGoal(0);
					badgeData.storyAction = chapterQuests[i].GetStoryAction(0);
					badgesData.Add(badgeData);

					if (!chapterQuests[i].Completed)
						isEverythingDone = true;
				}

				chapterBadgeType = isEverythingDone
					? ChapterIndicatorController.BadgeType.inProgress
					: ChapterIndicatorController.BadgeType.done;
			}
		}

		var characterInfo =
			ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(singleChapter.ChapterCharacterTag);

        if (toOpen)
            chapterBadgeType = ChapterIndicatorController.BadgeType.canStart;

        // A chapter whose tutorial condition is not met gets no portrait, no click handler and no
        // notifications.
        if (TutorialConditions_MBF.IsFulfilled(new ShowHUDCharacterTutorialCondition(singleChapter)) == false)
            return;
        
        StaffPortraitData data = new StaffPortraitData
		{
			avatarPrefab = characterInfo.AvatarPrab,
			avatarData = new StaffAvatarData
			{
				bgType = (toOpen ? MireTra.StaffAvatarUI.BgType.Blue : MireTra.StaffAvatarUI.BgType.Gray)
			},
			chapterNo = singleChapter.ChapterNumber,
			taskBadgesData = badgesData,
			chapterBadgeType = chapterBadgeType,
			ChapterCharacterTag = singleChapter.ChapterCharacterTag,
			relatedChapter = singleChapter
		};

		staffPrtraitsScrollPanelManager.AddView(data);

		// The view at the last index is taken to be the one just added for this chapter.
		StaffPortraitController newStaffPortrait = GetLastChapterViewElement();
		if(newStaffPortrait != null)
		{
			StaffPortraitUI ui = newStaffPortrait.GetComponent<StaffPortraitUI>();

			// On click, finds the index of the first sorted chapter collection containing this
			// chapter and passes it to the story popup. An Intro-state chapter opens the dialogue
			// popup instead, but only while the opened-chapter total is below the maximum;
			// otherwise a message is shown. A Claim-state chapter reports analytics and advances
			// its state before the popup is initialized, without the onShowPanel call used for the
			// other states.
			ui.SetStaffPortraitButton(() =>
			{
				var chapterCollectionList = ReferenceHolder.Get().storyController.GetSortedChapters();
				if(chapterCollectionList != null && chapterCollectionList.Count > 0)
				{
					for(int i = 0; i < chapterCollectionList.Count; i++)
					{
						if(chapterCollectionList[i].Contains(singleChapter))
						{
							// If the tutorial condition fails, the click does nothing.
							if(TutorialConditions_MBF.IsFulfilled(new OnCharacterClickHUDtutorialCondition(singleChapter.ChapterCharacterTag)))
							{
								var chapterType = singleChapter.GetCurrentChapterState();
								if(chapterType != StoryChapterState.StoryChapterStateType.Intro)
								{
									var storyPopup = UIManager.onGetPanelReference.Invoke(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();
									if(chapterType == StoryChapterState.StoryChapterStateType.Claim)
									{
										AnalyticsController.instance.ReportChapterEvent(singleChapter);
										singleChapter.NextState();
										storyPopup.InitializeUI(i);
									}
									else
									{
										UIManager.onShowPanel(UiPanel.StoryPopup);
										storyPopup.InitializeUI(i);
									}
								}
								else
								{
									if(StorySynchronizer.Instance.GetAllOpenedChaptersAmount() < StoryController.MAX_OPENED_CHAPTER_AMOUNT)
									{
										UIManager.onShowPanel(UiPanel.DialoguePopup);
										var dialoguePopup = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<DialoguePopupInitializer>();
										dialoguePopup.InitChapterTalk(singleChapter);
									}
									else
									{
										MessageController.instance.ShowMessage(66, false);
									}
								}
							}
							// Stops after the first collection that contains the chapter.
							return;
						}
					}
				}
			});

			// Tells listeners whether a ready-to-open or a not-ready portrait was rendered,
			// identified by character tag and chapter code.
			if(toOpen == true)
				NotificationCenter.Instance.HUDCharacterChapterReadyToOpenRenderd.Invoke(
					new ChapterStoryCharacterEventArgs(singleChapter.ChapterCharacterTag, singleChapter.Code));
			else
				NotificationCenter.Instance.HUDCharacterChapterNotReadyToOpenRenderd.Invoke(
						new ChapterStoryCharacterEventArgs(singleChapter.ChapterCharacterTag, singleChapter.Code)); 
		}

		// Raised for any Claim-state chapter that passed the tutorial condition, even when the
		// view lookup above returned null.
		if (singleChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Claim)
		    NotificationCenter.Instance.ChapterReadyToComplete.Invoke(new ChapterStoryEventArgs(singleChapter));
    }

    /// <summary>
    /// Returns null when the last view is missing or is not a StaffPortraitController.
    /// </summary>
    private StaffPortraitController GetLastChapterViewElement()
	{
		IItemViewHolder<StaffPortraitData, StaffPortraitUI> view =
			staffPrtraitsScrollPanelManager.GetView(staffPrtraitsScrollPanelManager.GetViewSize() - 1);
		if(view != null)
		{
			if(view is StaffPortraitController)
				return (StaffPortraitController)view;
		}

		return null;
	}
}

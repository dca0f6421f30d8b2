/*
 * Applies StaffPortraitData to a StaffPortraitUI in a fixed order: button, avatar, task badges,
 * chapter badge, then chapter event subscription. The canStart badge type shows the new-chapter
 * indicator and hides the chapter badge, and every other type does the reverse. The data's
 * visibility flag is applied last.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class StaffPortraitViewStrategy
	{
        public StaffPortraitViewStrategy() { }


		public void SetView(StaffPortraitData portraitData, StaffPortraitUI portraitUI)
		{
			portraitUI.SetStaffPortraitButton(portraitData.onClickAction, portraitData.isInteractable, portraitData.isBouncing);
			portraitUI.SetStaffAvatar(portraitData.avatarPrefab, portraitData.avatarData);

			portraitUI.SetTaskBadges(portraitData.taskBadgesData);
			portraitUI.SetChapterIndicator(portraitData.chapterBadgeType, portraitData.chapterNo);
			portraitUI.SubscribeToRelatedChapter(portraitData.relatedChapter);

			portraitUI.SetNewChapterIndicatorActive(portraitData.chapterBadgeType == ChapterIndicatorController.BadgeType.canStart);
			portraitUI.SetChapterIndicatorActive(portraitData.chapterBadgeType != ChapterIndicatorController.BadgeType.canStart);
			portraitUI.SetPortraitActive(portraitData.visible);
		}

	}
}

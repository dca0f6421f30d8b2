/*
 * Data for one staff portrait. chapterBadgeType chooses between the new-chapter indicator
 * (canStart) and the chapter badge, chapterNo is shown only for inProgress, and relatedChapter
 * supplies the events that drive the portrait's animations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Hospital.Story;

namespace MyBeautyFactory
{
	public class StaffPortraitData
	{
		public GameObject avatarPrefab;
		public StaffAvatarData avatarData;

		public List<TaskBadgeData> taskBadgesData;

		public ChapterIndicatorController.BadgeType chapterBadgeType;
		public int chapterNo;

		public UnityAction onClickAction;
		public bool visible = true;
		public bool isInteractable = true;
		public StoryCharacter.StoryCharacterTag ChapterCharacterTag;

		public bool isBouncing;

		public StoryChapter relatedChapter;
	}	
}

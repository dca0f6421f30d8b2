/*
 * Turns data-model objects received from the server into story objects. Each Map overload creates
 * the target object, calls its Init with the data and returns it only if Init reports success,
 * otherwise null. The action and item overloads first read the type code, check that it names a
 * defined enum value, and ask a factory for the matching class before initialising it. Quests and
 * actions are mapped with a chapter, which is passed to their Init.
 */
using Hospital.Story.Actions;
using Hospital.Story.Actions.Items;
using Hospital.Story.Dialogue;
using Hospital.Story.States;
using System;

namespace Hospital
{
	namespace Story
	{
		/**
		 * Maps response from server into game logic.
		 */
		public class StoryMapper
		{
			/**
			 * StoryMapper: default constructor.
			 */
			public StoryMapper()
			{
			}

			/**
			 * Map: transform StoryCharacterData to StoryCharacter.
			 */
			public static StoryCharacter Map(StoryDataModel.StoryCharacterData characterDataModel)
			{
				StoryCharacter storyCharacter = new StoryCharacter();
				if (storyCharacter.Init(characterDataModel))
				{
					return storyCharacter;
				}

				return null;
			}

			/**
			 * Map: transform StoryChapterData to StoryChapter.
			 */
			public static StoryChapter Map(StoryDataModel.StoryChapterData chapterDataModel, StoryCharacter.StoryCharacterTag chapterCharacterTag)
			{
				StoryChapter storyChapter = new StoryChapter();
				// The chapter tag is forwarded to Init along with the chapter data.
				if (storyChapter.Init(chapterDataModel, chapterCharacterTag))
				{
					return storyChapter;
				}

				return null;
			}

			/**
			 * Map: transform StoryQuestData to StoryQuest.
			 */
			public static StoryQuest Map(StoryChapter chapter, StoryDataModel.StoryQuestData storyQuestDataModel)
			{
				StoryQuest storyQuest = new StoryQuest();
				if (storyQuest.Init(chapter, storyQuestDataModel))
				{
					return storyQuest;
				}

				return null;
			}

			/**
			 * Map: transform StoryDialogueSectionData to StoryChapterDialogue.
			 */
			public static StoryChapterDialogue Map(StoryDataModel.StoryDialogueSectionData storyDialogueSectionData, bool visibleInBacklog)
			{
				StoryChapterDialogue storyChapterDialogue = new StoryChapterDialogue();
				// The visibleInBacklog flag is only forwarded to Init; this method does not read
				// it.
				if (storyChapterDialogue.Init(storyDialogueSectionData, visibleInBacklog))
				{
					return storyChapterDialogue;
				}

				return null;
			}

			/**
			 * Map: transform StoryDialogueSectionAnswerData to StoryChapterDialogueAnswer.
			 */
			public static StoryChapterDialogueAnswer Map(StoryDataModel.StoryDialogueSectionAnswerData storyDialogueSectionAnswerData)
			{
				StoryChapterDialogueAnswer storyChapterDialogueAnswer = new StoryChapterDialogueAnswer();
				if (storyChapterDialogueAnswer.Init(storyDialogueSectionAnswerData))
				{
					return storyChapterDialogueAnswer;
				}

				return null;
			}

			/**
			 * Map: transform RequiredActionsData to StoryAction.
			 */
			public static StoryAction Map(StoryChapter chapter, StoryDataModel.RequiredActionsData data)
			{
				// The type code must be an exact, case-sensitive enum name, so an unknown code
				// returns null without building any object.
				if (data != null && Enum.IsDefined(typeof(StoryAction.StoryActionType), data.type.code))
				{
					StoryAction storyAction = StoryActionFactory.CreateObjectOfType((StoryAction.StoryActionType)Enum.Parse(typeof(StoryAction.StoryActionType), data.type.code));

					if (storyAction != null && storyAction.Init(chapter, data))
					{
						return storyAction;
					}
				}

				return null;
			}

			/**
			 * Map: transform ItemData to StoryActionItem.
			 */
			public static StoryActionItem Map(StoryDataModel.ItemData data)
			{
				if (data != null && Enum.IsDefined(typeof(StoryActionItem.StoryActionItemType), data.type.code))
				{
					StoryActionItem storyActionItem = StoryActionItemFactory.CreateObjectOfType((StoryActionItem.StoryActionItemType)Enum.Parse(typeof(StoryActionItem.StoryActionItemType), data.type.code));

					// The factory may return null for a defined type, and Init can still reject
					// the data, so both cases return null.
					if (storyActionItem != null && storyActionItem.Init(data))
					{
						return storyActionItem;
					}
				}

				return null;
			}
		}
	}
}

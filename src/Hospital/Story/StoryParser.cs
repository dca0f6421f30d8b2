/*
 * Rebuilds story objects from the text strings of a save. Each static method creates or selects
 * the right object and then lets that object parse the text through its own LoadFromSave or
 * LoadFromString, returning null whenever that step fails. Each kind of string has its own
 * separator: '*' for actions, '~' for action items and dialogue answers, '%' for chapter states,
 * and '&' between dialogues. For typed objects the first field names an enum value that chooses
 * which class the factory builds. Quests, actions and chapter states are given a chapter, so a
 * chapter is parsed before them.
 */
using Hospital.Story.Actions;
using Hospital.Story.Actions.Items;
using Hospital.Story.Dialogue;
using Hospital.Story.States;
using System;
using System.Collections.Generic;

namespace Hospital.Story
{
	/**
	 * Parse save string into game logic.
	 */
	public class StoryParser
	{
		/**
		 * StoryParser: default constructor.
		 */
		public StoryParser()
		{
		}

		/**
		 * Parse: parse StoryChapter from save string.
		 */
		public static StoryChapter ParseChapter(string saveString)
		{
			StoryChapter storyChapter = new StoryChapter();
			// A chapter is returned only when its own LoadFromSave accepts the string; otherwise
			// the caller gets null.
			if (storyChapter.LoadFromSave(saveString))
			{
				return storyChapter;
			}

			return null;
		}

		/**
		 * Parse: parse StoryQuest from save string.
		 */
		public static StoryQuest ParseQuest(StoryChapter chapter, string saveString)
		{
			StoryQuest storyQuest = new StoryQuest();
			// The chapter is handed to the quest so that it can load in the context of that
			// chapter.
			if (storyQuest.LoadFromSave(chapter, saveString))
			{
				return storyQuest;
			}

			return null;
		}

		/**
		 * Parse: parse StoryAction from save strings.
		 */
		public static StoryAction ParseAction(StoryChapter chapter, string saveString)
		{
			if (!String.IsNullOrEmpty(saveString))
			{
				string[] fields = saveString.Split('*');
				// Split always returns at least one element, so fields[0] is safe once the string
				// is non-empty.
				if (Enum.IsDefined(typeof(StoryAction.StoryActionType), fields[0]))
				{
					// Enum.IsDefined with a string matches names exactly and case-sensitively, so
					// a numeric or wrongly cased type field is rejected here and Enum.Parse only
					// ever sees a known name.
					StoryAction storyAction = StoryActionFactory.CreateObjectOfType((StoryAction.StoryActionType)Enum.Parse(typeof(StoryAction.StoryActionType), fields[0]));

					// The whole save string, type field included, is passed to the action, not
					// only the fields after the type.
					if (storyAction != null && storyAction.LoadFromString(chapter, saveString))
					{
						return storyAction;
					}
				}
			}

			return null;
		}

		/**
		 * Parse: parse StoryActionItem from save strings.
		 */
		public static StoryActionItem ParseActionItem(string saveString)
		{
			if (!String.IsNullOrEmpty(saveString))
			{
				string[] fields = saveString.Split('~');
				// Non-empty input means fields[0] exists, the same reasoning as in ParseAction;
				// only the separator differs.
				if (Enum.IsDefined(typeof(StoryActionItem.StoryActionItemType), fields[0]))
				{
					StoryActionItem storyActionItem = StoryActionItemFactory.CreateObjectOfType((StoryActionItem.StoryActionItemType)Enum.Parse(typeof(StoryActionItem.StoryActionItemType), fields[0]));

					if (storyActionItem != null && storyActionItem.LoadFromString(saveString))
					{
						return storyActionItem;
					}
				}
			}

			return null;
		}

		/**
		 * Parse: parse StoryChapterState from save strings.
		 */
		public static StoryChapterState ParseChapterState(StoryChapter chapter, string saveString)
		{
			if (!String.IsNullOrEmpty(saveString))
			{
				string[] fields = saveString.Split('%');
				if (Enum.IsDefined(typeof(StoryChapterState.StoryChapterStateType), fields[0]))
				{
					// The chapter and the parsed type both go to the factory, which may return
					// null, so that case is checked below.
					StoryChapterState storyChapterState = StoryChapterStatesFactory.CreateObjectOfType(chapter, (StoryChapterState.StoryChapterStateType)Enum.Parse(typeof(StoryChapterState.StoryChapterStateType), fields[0]), true);

					if (storyChapterState != null && storyChapterState.LoadFromString(saveString))
					{
						return storyChapterState;
					}
				}
			}

			return null;
		}

		/**
		 * Parse: parse StoryChapterDialogue from save strings.
		 */
		public static List<StoryChapterDialogue> ParseChapterDialogues(string saveString)
		{
			List<StoryChapterDialogue> dialogs = new List<StoryChapterDialogue>();

			if (!String.IsNullOrEmpty(saveString))
			{
				string[] pieces = saveString.Split('&');

				// Each '&' piece is loaded on its own, and a piece that fails is skipped instead
				// of aborting the whole list; for example "a&&b" passes an empty middle piece to
				// LoadFromSave.
				for (int i = 0; i < pieces.Length; i++)
				{
					StoryChapterDialogue d = new StoryChapterDialogue();
					if (d.LoadFromSave(pieces[i]))
					{
						dialogs.Add(d);
					}
				}
			}

			// With no dialogue loaded, null is returned instead of an empty list, so callers must
			// check for null.
			if (dialogs.Count > 0)
			{
				return dialogs;
			}

			return null;
		}

		/**
		 * Parse: parse StoryChapterDialogueAnswer from save strings.
		 */
		public static List<StoryChapterDialogueAnswer> ParseChapterDialogueAnswer(string saveString)
		{
			List<StoryChapterDialogueAnswer> dialogAnswers = new List<StoryChapterDialogueAnswer>();

			if (!String.IsNullOrEmpty(saveString))
			{
				// Answers are separated by '~', the same character that splits fields in
				// ParseActionItem.
				string[] pieces = saveString.Split('~');

				for (int i = 0; i < pieces.Length; i++)
				{
					StoryChapterDialogueAnswer d = new StoryChapterDialogueAnswer();
					if (d.LoadFromSave(pieces[i]))
					{
						dialogAnswers.Add(d);
					}
				}
			}

			// As with dialogues, a string that yields no valid answer gives null rather than an
			// empty list.
			if (dialogAnswers.Count > 0)
			{
				return dialogAnswers;
			}

			return null;
		}
	}
}

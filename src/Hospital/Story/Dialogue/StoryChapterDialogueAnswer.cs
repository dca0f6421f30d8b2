/*
 * Holds one dialogue answer, meaning its text and the action it triggers. It is filled from story
 * data, from localized text, or from a save string of the form answer+action, such as
 * "Thanks+ACCEPT".
 */
using System;
using System.Text;

namespace Hospital.Story.Dialogue
{
	public class StoryChapterDialogueAnswer
	{
		public enum ChapterDialogueAnswerType
		{
			NEXT,
			ACCEPT,
			DECLINE }

		public StoryChapterDialogueAnswer ()
		{
		}

		public string Answer { get; private set; }

		public ChapterDialogueAnswerType Action { get; private set; }

		/// <summary>
		/// Answer is always copied, but Action changes only when data.action exactly names a
		/// member. "ACCEPT" succeeds, while "accept" returns false and leaves Action unchanged.
		/// </summary>
		public bool Init (StoryDataModel.StoryDialogueSectionAnswerData data)
		{
			Answer = data.answer;

			if (Enum.IsDefined (typeof(ChapterDialogueAnswerType), data.action)) {
				Action = (ChapterDialogueAnswerType)Enum.Parse (typeof(ChapterDialogueAnswerType), data.action);
				return true;
			}

			return false;
		}

		public string SaveToString ()
		{
			StringBuilder answerString = new StringBuilder ();
			answerString.Append (Answer);
			answerString.Append ("+");
			answerString.Append (Checkers.CheckedEnumValue (Action));

			return answerString.ToString ();
		}

		/// <summary>
		/// Reverses SaveToString by splitting on '+'. A null or empty string leaves both properties
		/// as they were.
		/// </summary>
		public bool LoadFromSave (string saveString)
		{
			if (!string.IsNullOrEmpty (saveString)) {
				string[] saveData = saveString.Split ('+');	
				Answer = saveData [0];
				Action = (ChapterDialogueAnswerType)Enum.Parse (typeof(ChapterDialogueAnswerType), (saveData [1]));
			}
			return true;
		}

		public void UpdateLocalization (string answer)
		{
			Answer = answer;
		}
	}
}

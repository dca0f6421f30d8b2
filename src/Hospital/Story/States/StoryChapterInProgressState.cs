/*
 * Active chapter state that runs the chapter's story quests. Entering starts each one, a Stop
 * notification stops them, and a Refresh notification moves the chapter to Claim once every quest
 * is completed.
 */
using System.Collections.Generic;

namespace Hospital.Story.States
{
	public class StoryChapterInProgressState : StoryChapterState
	{
		private List<StoryQuest> quests;

		public StoryChapterInProgressState (StoryChapter chapter) : base (chapter)
		{
			type = StoryChapterStateType.InProgress;
			// Dialogue mode is switched off here only when none of this state's dialogues have
			// been seen yet.
			quests = chapter.GetStoryQuests ();

			if (chapter.isAllDialoguesUnseen (type)) {
				chapter.SetDialogueMode (false);
			}
		}

		public override void OnEnter ()
		{
			if (quests != null) {
				for (int i = 0; i < quests.Count; i++) {
					quests [i].StartQuest ();
				}
			}
		}

		public override void Notify (int id, object parameters)
		{
			base.Notify (id, parameters);
			switch ((ChapterStateNotifications)id) {
			case ChapterStateNotifications.Stop:
				if (quests != null) {
					for (int i = 0; i < quests.Count; i++) {
						quests [i].StopQuest ();
					}
				}
				break;
			case ChapterStateNotifications.Refresh:
				if (CheckChapterIsCompleted ()) {
					chapter.SetState (new StoryChapterClaimState (chapter));
				}
				break;
			}
		}

		public override string GetDescription ()
		{
			return chapter.GetStateDescription (ChapterTextType.InProgress).Text;
		}

		/// <summary>
		/// A null or empty quest list counts as completed, so such a chapter moves to Claim on the
		/// first Refresh.
		/// </summary>
		private bool CheckChapterIsCompleted ()
		{
			if (quests != null) {
				for (int i = 0; i < quests.Count; i++) {
					if (!quests [i].Completed) {
						return false;
					}
				}
			}

			return true;
		}

	}
}

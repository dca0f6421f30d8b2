/*
 * Intro state that waits for an Open notification, then moves the chapter to InProgress, turns
 * dialogue mode on and refreshes the new state.
 */
namespace Hospital.Story.States
{
	public class StoryChapterIntroState : StoryChapterState
	{
		public StoryChapterIntroState (StoryChapter chapter) : base (chapter)
		{
			type = StoryChapterStateType.Intro;
		}

		public override void Notify (int id, object parameters)
		{
			base.Notify (id, parameters);
			switch ((ChapterStateNotifications)id) {
			case ChapterStateNotifications.Open:
				chapter.SetState (new StoryChapterInProgressState (chapter));
				chapter.SetDialogueMode (true);
				chapter.RefreshCurrentState (true);
				break;
			}
		}
	}
}

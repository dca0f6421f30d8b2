/*
 * Thanks state between Claim and Epilogue. A Next notification moves the chapter to Epilogue and
 * refreshes it.
 */
namespace Hospital.Story.States
{
	public class StoryChapterThxState : StoryChapterState
	{
		bool isFromSave;

		public StoryChapterThxState (StoryChapter chapter, bool isFromSave = false) : base (chapter)
		{
			type = StoryChapterStateType.Thx;
			this.isFromSave = isFromSave;
		}

		/// <summary>
		/// After a load, the chapter goes back to a Claim state created with isFromSave false, so
		/// it waits there for Next. Otherwise dialogue mode is turned on.
		/// </summary>
		public override void OnEnter ()
		{
			if (isFromSave) {
				chapter.SetState (new StoryChapterClaimState (chapter));
				chapter.RefreshCurrentState (true);
			} else {
				chapter.SetDialogueMode (true);
			}
		}

		public override void Notify (int id, object parameters)
		{
			base.Notify (id, parameters);
			switch ((ChapterStateNotifications)id) {
			case ChapterStateNotifications.Next:
				chapter.SetState (new StoryChapterEpilogueState (chapter));
				chapter.RefreshCurrentState (true);
				break;
			}
		}
	}
}

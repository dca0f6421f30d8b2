/*
 * Claim step of a chapter. A Next notification, or entering after a load from save, moves the
 * chapter to a fresh Thx state, turns dialogue mode on and refreshes it.
 */
namespace Hospital.Story.States
{
	public class StoryChapterClaimState : StoryChapterState
	{
		private bool isFromSave;

		public StoryChapterClaimState (StoryChapter chapter, bool isFromSave = false) : base (chapter)
		{
			type = StoryChapterStateType.Claim;
			this.isFromSave = isFromSave;
		}

		/// <summary>
		/// A claim restored from save does not wait for Next. The Thx state it creates has
		/// isFromSave false, so it stays in Thx.
		/// </summary>
		public override void OnEnter ()
		{
			if (isFromSave) {
				chapter.SetState (new StoryChapterThxState (chapter));
				chapter.SetDialogueMode (true);
				chapter.RefreshCurrentState (true);
			}
		}

		public override void Notify (int id, object parameters)
		{
			base.Notify (id, parameters);
			switch ((ChapterStateNotifications)id) {
			case ChapterStateNotifications.Next:
				chapter.SetState (new StoryChapterThxState (chapter));
				chapter.SetDialogueMode (true);
				chapter.RefreshCurrentState (true);
				break;
			}
		}

		public override string GetDescription ()
		{
			return chapter.GetStateDescription (ChapterTextType.Claim).Text;
		}
	}
}

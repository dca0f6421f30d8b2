/*
 * Final chapter state, which only supplies the epilogue description text and reacts to no
 * notifications.
 */
namespace Hospital.Story.States
{
	public class StoryChapterEpilogueState : StoryChapterState
	{
		public StoryChapterEpilogueState (StoryChapter chapter) : base (chapter)
		{
			type = StoryChapterStateType.Epilogue;
		}

		public override string GetDescription ()
		{
			return chapter.GetStateDescription (ChapterTextType.Epilogue).Text;
		}
	}
}

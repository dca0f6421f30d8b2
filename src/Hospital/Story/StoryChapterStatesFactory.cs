/*
 * Rebuilds a chapter state object from its saved type tag.
 */
using Hospital.Story.States;

namespace Hospital.Story
{
	public static class StoryChapterStatesFactory
	{
		/// <summary>
		/// isFromSave reaches only the Claim and Thx constructors. Default or any unlisted value
		/// returns null, so callers get no state for it.
		/// </summary>
		public static StoryChapterState CreateObjectOfType (StoryChapter chapter, StoryChapterState.StoryChapterStateType stateType, bool isFromSave)
		{
			switch (stateType) {
			case StoryChapterState.StoryChapterStateType.Claim:
				return new StoryChapterClaimState (chapter, isFromSave);
			case StoryChapterState.StoryChapterStateType.Epilogue:
				return new StoryChapterEpilogueState (chapter);
			case StoryChapterState.StoryChapterStateType.InProgress:
				return new StoryChapterInProgressState (chapter);
			case StoryChapterState.StoryChapterStateType.Intro:
				return new StoryChapterIntroState (chapter);
			case StoryChapterState.StoryChapterStateType.Teaser:
				return new StoryChapterTeaserState (chapter);
			case StoryChapterState.StoryChapterStateType.Thx:
				return new StoryChapterThxState (chapter, isFromSave);
			}
			return null;
		}
	}
}

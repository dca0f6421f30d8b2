/*
 * First state of a chapter. It keeps dialogue mode off until the player's level reaches MinLevel
 * and every ancestor chapter code is among the completed chapters, then moves the chapter to
 * Intro.
 */
using System.Collections.Generic;

namespace Hospital.Story.States
{
	public class StoryChapterTeaserState : StoryChapterState
	{
		public StoryChapterTeaserState (StoryChapter chapter) : base (chapter)
		{
			type = StoryChapterStateType.Teaser;
		}

		/// <summary>
		/// Entering checks the requirements at once and also refreshes the new Intro state. A later
		/// Refresh notification only swaps the state.
		/// </summary>
		public override void OnEnter ()
		{
			chapter.SetDialogueMode (false);
			if (HasRequirementsFullfiled ()) {
				chapter.SetState (new StoryChapterIntroState (chapter));
				chapter.RefreshCurrentState (true);
			}
		}

		public override string GetDescription ()
		{
			return chapter.GetStateDescription (ChapterTextType.Teaser).Text;
		}

		public override void Notify (int id, object parameters)
		{
			base.Notify (id, parameters);
			switch ((ChapterStateNotifications)id) {
			case ChapterStateNotifications.Refresh:
				if (HasRequirementsFullfiled ()) {
					chapter.SetState (new StoryChapterIntroState (chapter));
				}
				break;
			}
		}
			

		/// <summary>
		/// Each ancestor is matched against every completed name. For example, ancestors a,b with
		/// completed a,b,c give counter 2, which equals the length, so the result is true. A
		/// chapter with no ancestors passes on level alone, while any ancestors with no completed
		/// chapters fail.
		/// </summary>
		private bool HasRequirementsFullfiled ()
		{
			List<string> completedChapters = ReferenceHolder.Get ().storyController.GetCompletedStoryChaptersCodeNames ();
			long time = ServerTime.getTime ();
			if (chapter.MinLevel <= GameState.Get ().actualLevel) {
				string[] parents = chapter.GetChapterAncestorsCodes ();
				if (parents != null && parents.Length > 0) {
					int counter = 0;
					for (int i = 0; i < parents.Length; i++) {
						if (completedChapters != null && completedChapters.Count > 0) {
							for (int j = 0; j < completedChapters.Count; j++) {
								if (string.Equals (parents [i], completedChapters [j])) {
									counter++;
								}
							}
						} else {
							return false;
						}
					}
					if (counter != parents.Length) {
						return false;
					}
				}

				return true;
			} else {
				return false;
			}
		}
	}
}

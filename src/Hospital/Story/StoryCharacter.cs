/*
 * Groups the story chapters of one character. Init maps the character's chapter data through
 * StoryMapper and keeps only chapters the story controller does not report as opened. Opened ones
 * still pass their text to the controller and are then stopped. Chapters can also be added from
 * save, refreshed, stopped, or looked up by ID or code, and GetCurrnetChapter picks the chapter to
 * show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hospital.Story.States;

namespace Hospital.Story
{
	public class StoryCharacter
	{
		public enum StoryCharacterTag
		{
			Default,
			aromatherapy_character,
			hairdresser_character,
			nail_artist_character,
			sauna_character,
			massage_character,
			foot_spa_character,
			facial_care_character,
			waxing_character,
			scrub_peeling_character,
			body_wraps_character,
			make_up_artist_character,
			hot_tub_character,
			ann_character,
			martha_character,
			client_character,
			concierge_character
		}

		private List<StoryChapter> storyChapters = new List<StoryChapter> ();

		public StoryCharacter ()
		{
		}

		public StoryCharacterTag Tag { get; private set; }

		public string Name { get; private set; }

		/// <summary>
		/// Fails when the data is null, its code names no tag, or no chapter is kept. Tag and Name
		/// are set only on success, so a character whose chapters are all opened returns false.
		/// </summary>
		public bool Init (StoryDataModel.StoryCharacterData characterDataModel)
		{
			if (characterDataModel != null && Enum.IsDefined (typeof(StoryCharacterTag), characterDataModel.code)) {
				StoryCharacterTag characterCode = (StoryCharacterTag)Enum.Parse (typeof(StoryCharacterTag), characterDataModel.code);
				if (characterDataModel.chapters != null && characterDataModel.chapters.Length > 0) {
					for (int j = 0; j < characterDataModel.chapters.Length; j++) {
						if (!ReferenceHolder.Get ().storyController.IsChapterCodeNameOpened (characterDataModel.chapters [j].code)) {
							StoryChapter chapter = StoryMapper.Map (characterDataModel.chapters [j], characterCode);
							if (chapter != null) {
								storyChapters.Add (chapter);
							}
						} else {
							// update localization of chapter before stopping it
							StoryChapter chapter = StoryMapper.Map (characterDataModel.chapters [j], characterCode);
							if (chapter != null) {
								ReferenceHolder.Get ().storyController.UpdateLanguage (chapter.Code, chapter);
								chapter.Stop ();
								chapter = null;
							}
						}
					}
				}

				if (storyChapters.Count > 0) {
					Tag = characterCode;
					Name = characterDataModel.name;
					return true;
				}
			}
			return false;
		}

		public void AddChapterFromSave (StoryChapter chapter)
		{
			storyChapters.Add (chapter);
		}

		/// <summary>
		/// Only chapters the story controller does not report as opened are stopped.
		/// </summary>
		public void StopChapters ()
		{
			for (int i = 0; i < storyChapters.Count; i++) {
				if (!ReferenceHolder.Get ().storyController.IsChapterCodeNameOpened (storyChapters [i].Code)) {
					storyChapters [i].Stop ();
				}
			}
		}

		public StoryChapter GetChapterWithID (int ID)
		{
			for (int i = 0; i < storyChapters.Count; i++) {
				if (storyChapters [i].ID == ID) {
					return storyChapters [i];
				}
			}
			return null;
		}

		public StoryChapter GetChapterWithCodeName (string CodeName)
		{
			for (int i = 0; i < storyChapters.Count; i++) {
				if (string.Equals (storyChapters [i].Code, CodeName)) {
					return storyChapters [i];
				}
			}
			return null;
		}

		/// <summary>
		/// Reorders the stored list itself by ChapterNumber, highest first, and returns the first
		/// chapter past Teaser. For example, chapters 1, 2 and 3 with 3 still in Teaser yield
		/// chapter 2, and the result is null when all are in Teaser.
		/// </summary>
		public StoryChapter GetCurrnetChapter ()
		{
			storyChapters = storyChapters.OrderByDescending (chapter => chapter.ChapterNumber).Select (x => x).ToList ();
			for (int i = 0; i < storyChapters.Count; i++) {
				if (storyChapters [i].GetCurrentChapterState () != StoryChapterState.StoryChapterStateType.Teaser) {
					return storyChapters [i];
				}
			}

            return null;
		}

		public void RefreshChapters ()
		{
			if (storyChapters != null && storyChapters.Count > 0) {
				for (int i = 0; i < storyChapters.Count; i++) {
					storyChapters [i].RefreshCurrentState ();
				}
			}
		}

		/// <summary>
		/// Returns the live list, so changes made by the caller, and the reordering in
		/// GetCurrnetChapter, are shared.
		/// </summary>
		public List<StoryChapter> GetChapters(){
			return storyChapters;
		}
	}
}

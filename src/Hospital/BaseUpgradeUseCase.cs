/*
 * Keeps a save's story progress as three string lists (completed chapters, opened chapters and
 * characters) and converts them to and from the single Save.Story string. LoadStory splits the
 * text on '@' into up to three sections, then splits each section on '#' into one list. SaveStory
 * joins the lists back in the same order, so the lists must be loaded or filled before saving. The
 * OpenedChapter overloads convert one '$'-separated string to or from a list. The nested
 * BaseAdapter gives adapters a shared Save reference.
 */
using Hospital;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hospital {
    public abstract class BaseUpgradeUseCase : UnityEngine.MonoBehaviour {

        public enum CHAPTER_INDEX {
            CHARACTER,
            ID,
            PARENT_CODE,
            CODE,
        }

        /// <summary>
        /// Names the three '@' sections in the order LoadStory reads them and SaveStory writes
        /// them.
        /// </summary>
        enum STORY_PART_INDEX { 
            COMPLETED_CHAPTERS,
            OPENED_CHAPTERS,
            CHARACTERS
        }
        private char MAIN_STORY_SEPARATOR = '@';
        private char STORY_ARRAY_SPLIT_SEPARATOR = '#';
        private char STORY_CHAPTER_ARRAY_SEPARATOR = '$';

        protected List<string> _completedChapters = new List<string>();
        protected List<string> _openedChapters = new List<string>();

        protected List<string> _characters = new List<string>();

        protected void  LoadStory(Save _save) {
            if (string.IsNullOrEmpty(_save.Story)) {
                return;
            }
            string[] storySplit = _save.Story.Split(MAIN_STORY_SEPARATOR);

            if (storySplit != null) {
                if (storySplit.Length > 0) {
                    loadCompletedChapters(storySplit[0]);
                }
                if (storySplit.Length > 1) {
                    loadOpenedChapters(storySplit[1]);
                }
                if (storySplit.Length > 2) {
                    loadCharacters(storySplit[2]);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, for a null or empty string; "x$y" gives x and y.
        /// </summary>
        protected List<string> OpenedChapter(string _save) {
            if (string.IsNullOrEmpty(_save)) {
                return null;
            }

            string[] chapterSplit = _save.Split(STORY_CHAPTER_ARRAY_SEPARATOR);

            return chapterSplit.ToList<string>();
        }

        protected string OpenedChapter(List<string> arrayData) {
            if (arrayData == null) {
                return null;
            }

            return string.Join(STORY_CHAPTER_ARRAY_SEPARATOR.ToString(), arrayData.ToArray());
        }

        protected int GetActualLevel(Save _save) {
            return _save.Level;
        }

        private void loadCompletedChapters(string _save) {

            if (string.IsNullOrEmpty(_save)) {
                return;
            }

            string[] chapterSplit = _save.Split(STORY_ARRAY_SPLIT_SEPARATOR);

            _completedChapters = chapterSplit.ToList<string>();
        }

        private void loadOpenedChapters(string _save) {

            if (string.IsNullOrEmpty(_save)) {
                return;
            }

            string[] chapterSplit = _save.Split(STORY_ARRAY_SPLIT_SEPARATOR);

            _openedChapters = chapterSplit.ToList<string>();

        }

        private void loadCharacters(string _save) {

            if (string.IsNullOrEmpty(_save)) {
                return;
            }

            string[] chapterSplit = _save.Split(STORY_ARRAY_SPLIT_SEPARATOR);

            _characters = chapterSplit.ToList<string>();

        }

        protected void SaveStory(Save _save) {

            string[] __save = new string[3];

            __save[0] = string.Join(STORY_ARRAY_SPLIT_SEPARATOR.ToString(), _completedChapters.ToArray());
            __save[1] = string.Join(STORY_ARRAY_SPLIT_SEPARATOR.ToString(), _openedChapters.ToArray());
            __save[2] = string.Join(STORY_ARRAY_SPLIT_SEPARATOR.ToString(), _characters.ToArray());

            _save.Story = string.Join(MAIN_STORY_SEPARATOR.ToString(), __save);

        }

        public abstract class BaseAdapter {

            protected Save save;

            /// <summary>
            /// Initialize runs inside this base constructor, before a subclass's own constructor
            /// body, so fields a subclass assigns in that body are not yet set when Initialize
            /// runs.
            /// </summary>
            public BaseAdapter(Save save) {
                this.save = save;
                Initialize();
            }

            protected abstract void Initialize();
        }

    }

}

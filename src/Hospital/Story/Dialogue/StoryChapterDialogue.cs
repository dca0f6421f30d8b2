/*
 * Holds one dialogue line of a story chapter: a question, its mapped answers, a seen flag and a
 * backlog-visibility flag. Init fills it from story data. SaveToString and LoadFromSave turn it
 * into a '*'-separated string and back. UpdateLanguage takes translated text from a second
 * dialogue built from new-language data, pairing answers by position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Hospital.Story.Dialogue
{
    public class StoryChapterDialogue
    {
        #region Cons
        public StoryChapterDialogue()
        {

        }
        #endregion
        #region Properties
        public bool HasSeen { get; private set; }
        public string Question { get; private set; }
        public bool VisibleInBacklog { get; private set; }
        public List<StoryChapterDialogueAnswer> Answers { get; private set; }
        #endregion
        #region Functions
        /// <summary>
        /// Returns true only when at least one answer survives mapping. Answers for which
        /// StoryMapper.Map returns null are dropped, so three answers with one unmappable give a
        /// list of two and true. If the data has no answers, Answers is not assigned and false is
        /// returned. If every answer fails to map, Answers becomes an empty list and false is
        /// returned.
        /// </summary>
        public bool Init(StoryDataModel.StoryDialogueSectionData data, bool visibleInBacklog)
        {
            Question = data.question;
            HasSeen = false;
            VisibleInBacklog = visibleInBacklog;
            if(data.answers != null && data.answers.Length > 0)
            {
                Answers = new List<StoryChapterDialogueAnswer>();
                for (int i = 0; i < data.answers.Length; i++)
                {
                    StoryChapterDialogueAnswer chapterAnser = StoryMapper.Map(data.answers[i]);
                    if(chapterAnser != null)
                    {
                        Answers.Add(chapterAnser);
                    }
                }

                if(Answers.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The layout is seen*backlog*question*answers, with answers joined by '~'. For two answers
        /// the last field reads a1~a2. With no answers that field is empty, but the '*' before it
        /// still keeps four fields. A '*' inside the question text would shift the fields on
        /// reload.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(HasSeen.CheckedBool());
            builder.Append("*");
            builder.Append(VisibleInBacklog.CheckedBool());
            builder.Append("*");
            builder.Append(Question);
            builder.Append("*");
            if(Answers != null && Answers.Count > 0)
            {
                for (int i = 0; i < Answers.Count; i++)
                {
                    builder.Append(Answers[i].SaveToString());
                    if (i < Answers.Count - 1)
                    {
                        builder.Append("~");
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reads the four '*' fields in the order SaveToString writes them. The flags and the
        /// question are overwritten before the answers are checked. An answer field that parses to
        /// nothing therefore still changes them, returns false and keeps the old Answers.
        /// </summary>
        public bool LoadFromSave(string saveString)
        {
            if(!string.IsNullOrEmpty(saveString))
            {
                string[] words = saveString.Split('*');
                HasSeen = bool.Parse(words[0]);
                VisibleInBacklog = bool.Parse(words[1]);
                Question = words[2];
                List<StoryChapterDialogueAnswer> answers = StoryParser.ParseChapterDialogueAnswer(words[3]);
                if(answers != null && answers.Count > 0)
                {
                    Answers = answers;
                    return true;
                }
            }

            return false;
        }

        public void SetSeenState(bool hasSeen)
        {
            HasSeen = hasSeen;
        }

        /// <summary>
        /// Takes the new question and answer texts only when both dialogues have the same non-zero
        /// answer count, because answers are paired by index. The seen and backlog flags are kept.
        /// </summary>
        public void UpdateLanguage(StoryChapterDialogue dialogue)
        {
            if (Answers != null && Answers.Count > 0 && Answers.Count == dialogue.Answers.Count)
            {
                Question = dialogue.Question;
                for (int i = 0; i < Answers.Count; i++)
                {
                    Answers[i].UpdateLocalization(dialogue.Answers[i].Answer);
                }
            }
        }
        #endregion
    }
}

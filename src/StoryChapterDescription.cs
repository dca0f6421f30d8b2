/*
 * Holds one chapter text and whether it appears in the backlog; UpdateLanguage replaces only the
 * text, keeps the flag and ignores null.
 */
using UnityEngine;
using Hospital.Story;

public class StoryChapterDescription
{
    #region Cons
    public StoryChapterDescription(string text, bool visibleInBacklog = true)
    {
        Text = text;
        VisibleInBacklog = visibleInBacklog;
    }
    #endregion
    #region Properties
    public string Text { get; private set; }
    public bool VisibleInBacklog { get; private set; }
    #endregion
    #region Functions
    public void UpdateLanguage(StoryChapterDescription desc)
    {
        if (desc != null)
        {
            this.Text = desc.Text;
        }
    }
    #endregion

}

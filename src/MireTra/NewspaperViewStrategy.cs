/*
 * Base class for newspaper layouts. Subclasses implement SetView. ClearScreen hides all six
 * toggleable elements, so each layout starts from a blank panel before it enables its own parts.
 */
namespace MireTra
{
    public abstract class NewspaperViewStrategy
    {
        public abstract void SetView(NewspaperData newspaperData, NewspaperUI newspaperUI);

        protected void ClearScreen(NewspaperUI newspaperUI)
        {
            newspaperUI.SetCoverImageActive(false);
            newspaperUI.SetMagazineTitleActive(false);
            newspaperUI.SetMagazineSubtitleActive(false);
            newspaperUI.SetLayout1Active(false);
            newspaperUI.SetLayout2Active(false);
            newspaperUI.SetCloseButtonActive(false);
        }
    }
}

/*
 * Shows the stars variant of the newspaper. After ClearScreen hides everything, it matches the
 * info layout, except that it enables the second layout and writes the spa name into the second
 * name field.
 */
namespace MireTra
{
    public class StarsNewspaperViewStrategy : NewspaperViewStrategy
    {
        public override void SetView(NewspaperData newspaperData, NewspaperUI newspaperUI)
        {
            ClearScreen(newspaperUI);

            newspaperUI.SetCoverImageActive(true);
            newspaperUI.SetMagazineTitleActive(true);
            newspaperUI.SetMagazineSubtitleActive(true);
            newspaperUI.SetLayout2Active(true);
            newspaperUI.SetCloseButtonActive(true);

            newspaperUI.SetCoverImage(newspaperData.FrontCoverPath);
            newspaperUI.SetSpaName2(newspaperData.SpaName);
            newspaperUI.SetCloseButton(newspaperData.CloseAction);
        }
    }
}

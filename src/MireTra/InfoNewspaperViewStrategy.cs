/*
 * Shows the info variant of the newspaper. ClearScreen first hides every element. The cover,
 * title, subtitle, first layout and close button are then enabled, and the cover path, first
 * spa-name field and close action are filled from the data.
 */
namespace MireTra
{
    public class InfoNewspaperViewStrategy : NewspaperViewStrategy
    {
        public override void SetView(NewspaperData newspaperData, NewspaperUI newspaperUI)
        {
            ClearScreen(newspaperUI);

            newspaperUI.SetCoverImageActive(true);
            newspaperUI.SetMagazineTitleActive(true);
            newspaperUI.SetMagazineSubtitleActive(true);
            newspaperUI.SetLayout1Active(true);
            newspaperUI.SetCloseButtonActive(true);

            newspaperUI.SetCoverImage(newspaperData.FrontCoverPath);
            newspaperUI.SetSpaName1(newspaperData.SpaName);
            newspaperUI.SetCloseButton(newspaperData.CloseAction);
        }
    }
}

/*
 * Assigns the data's confirm and cancel actions to the popup's matching buttons.
 */
namespace MyBeautyFactory
{
    public class QuitGamePopupViewStrategy
    {
        public void SetView(QuitGamePopupData data, QuitGamePopupUI popup)
        {
            popup.SetConfirmButton(data.onConfirmClicked);
            popup.SetCancelButton(data.onCancelClicked);
        }
    }
}

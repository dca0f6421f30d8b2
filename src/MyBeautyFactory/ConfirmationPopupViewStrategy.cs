/*
 * Sets up the confirmation popup view. The base strategy clears the close handler, then sets the
 * close callback and the title. The enhanced subclass also sets the info term, which the base
 * leaves untouched.
 */
namespace MyBeautyFactory
{
    public abstract class ConfirmationPopupViewStrategy
    {
        public virtual void SetView(ConfirmationPopupData data, ConfirmationPopupUI popup)
        {
            ClearView(popup);

            popup.SetCloseButton(data.onExtiButton);
            popup.SetPopupTitle(data.titleKey);
        }

        private void ClearView(ConfirmationPopupUI popup)
        {
            popup.SetCloseButton(null);
        }
    }

    public class EnhancedItemConfirmationPopupViewStrategy : ConfirmationPopupViewStrategy
    {
        public override void SetView(ConfirmationPopupData data, ConfirmationPopupUI popup)
        {
            base.SetView(data, popup);
            // Runs after the base, so the info term is the only thing this subclass adds.
            popup.SetInfo(data.infoKey);
        }
    }
}

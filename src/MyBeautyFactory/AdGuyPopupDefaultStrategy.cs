/*
 * Copies every field of an AdGuyPopupData onto an AdGuyPopupUI, one setter per field, with no
 * checks, so both arguments must be non-null.
 */
namespace MyBeautyFactory
{
    public class AdGuyPopupDefaultStrategy
    {
        public void SetView(AdGuyPopupData data, AdGuyPopupUI popup)
        {
            popup.SetCloseButton(data.closeButtonAction);
            popup.SetConfirmButton(data.confirmButtonAction);
            popup.SetRewardItemImage(data.rewardItem);
            popup.SetDescription(data.subTextVersion);
            popup.SetButtonPlayImageActive(data.isPlayButtonImageActive);
            popup.SetConfirmButtonTextActive(data.isConfirmTextActive);
        }

    }
}

namespace MyBeautyFactory
{
    public class UpdateRewardPopupStrategy
    {
        /// <summary>
        /// Fills both texts and wires the close button from the data.
        /// </summary>
        public void SetView(UpdateRewardPopupData data, UpdateRewardPopup popup)
        {
            popup.SetTitleText(data.titleText);
            popup.SetInfoText(data.infoText);
            popup.SetCloseButton(data.onClose);
        }
    }
}

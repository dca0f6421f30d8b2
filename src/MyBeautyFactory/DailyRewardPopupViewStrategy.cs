/*
 * Fills the daily reward popup from its data in one pass: avatar, collect button, day slots,
 * diamond and coin amounts, and reward icon. The double-for-ad button is switched off on every
 * call.
 */
namespace MyBeautyFactory
{
    public class DailyRewardPopupViewStrategy
    {
        public void SetView(DailyRewardPopupData data,
                            DailyRewardPopupUI popupUI)
        {
            popupUI.SetCharacterAvatar(data.characterAvatar,
                                       data.destroyAvatarAtInit);

            popupUI.SetCollectButton(data.onCollectClicked);
            popupUI.GetDoubleForAdButton().SetButtonActive(false);
            popupUI.SetDaysList(data.daysData);
            popupUI.SetDiamondsReward(data.diamondsAmount);
            popupUI.SetCoinsReward(data.coinsAmount);
            popupUI.SetRewardIcon(data.rewardSprite);
        }
    }
}

/*
 * Draws an infographics panel from InfographicsData. SetView first hides every part through
 * ClearScreen, then shows the texts and button again, applies the keys, subtitle and close action,
 * and turns on the one screen for the type. The clearing step is needed because
 * InfographicsUI.SetScreen only activates a screen and would leave an earlier type's screen
 * visible.
 */
namespace MyBeautyFactory {
    public class InfographicsViewStrategy {
        public void SetView(InfographicsData infographicsData, InfographicsUI infographicsUI) {
            ClearScreen(infographicsUI);
            infographicsUI.SetTitleTextActive(true);
            infographicsUI.SetDescriptionTextActive(true);
            infographicsUI.SetCloseButtonActive(true);
            infographicsUI.SetTitleText(infographicsData.TitleKey);
            infographicsUI.SetDescriptionText(infographicsData.DescriptionKey);
            // Uses the default isActive of true, so the subtitle appears only for Voucher.
            infographicsUI.SetSubtitleTextActive(infographicsData.Type);
            infographicsUI.SetCloseButton(infographicsData.CloseAction);
            infographicsUI.SetScreen(infographicsData.Type);
        }

        private void ClearScreen(InfographicsUI infographicsUI) {
            infographicsUI.SetCloseButtonActive(false);
            infographicsUI.SetDescriptionTextActive(false);
            infographicsUI.SetSubtitleTextActive(InfographicType.Universal, false);
            infographicsUI.SetHarvestScreenActive(false);
            infographicsUI.SetProducingScreenActive(false);
            infographicsUI.SetUniversalScreenActive(false);
            infographicsUI.SetTreatingScreenActive(false);
            infographicsUI.SetRelaxHutScreenActive(false);
            infographicsUI.SetVoucherScreenActive(false);
            infographicsUI.SetTitleTextActive(false);
        }
    }
}

/*
 * Opens the rate-us popup after building its data: localized texts and two actions. Each action
 * writes a PlayerPrefs key that RateUsController reads, then closes the panel.
 */
using I2.Loc;
using UnityEngine;

namespace MyBeautyFactory
{
    public class RateUsInitializer : UIInitializer
    {
        [SerializeField] private RateUsController rateUsScreen;

        public override void Open()
        {
            Initialize();
            UIManager.onShowPanel(UiPanel.RateUsPopup);
        }

        public override void Exit()
        {
            UIManager.onClosePanel(UiPanel.RateUsPopup);
        }

        public void Initialize()
        {
            // The URL is read once here and captured by the yes action.
            string url = BundleManager.GetMaintenancUrl();

            RateUsData data = new RateUsData
            {
                onBtnYes = () =>
                {
                    Application.OpenURL(url);
                    // Marks the player as having agreed, which stops level-up prompts unless the
                    // bundle allows asking again.
                    PlayerPrefs.SetInt(RateUsController.KEY_BOOL_RATE_US_SHOWN, 1);
                    Exit();
                },
                onBtnLater = () =>
                {
                    // Stores the current level, so reaching that same level does not prompt again.
                    PlayerPrefs.SetInt(RateUsController.KEY_INT_RATE_US_LAST_LVL_DISPLAY, GameState.Get().actualLevel);
                    Exit();
                },
                textBtnYes = ScriptLocalization.Get("RATE_OK"),
                textBtnLater = ScriptLocalization.Get("RATE_LATER"),
                textBody = ScriptLocalization.Get("RATE_TEXT_2"),
                textTitle = ScriptLocalization.Get("RATE_TITLE")
            };
            rateUsScreen.Initialize(data);
        }
    }
}

/*
 * Base for day slot strategies. ClearPanel switches off the checkmark, glow and reward, so each
 * subclass starts from a blank slot before enabling its own parts.
 */
namespace MyBeautyFactory
{
    public abstract class DailyRewardDayViewStrategy
    {
        public abstract void SetView(DailyRewardDayData data,
                                     DailyRewardDayUI panelUI);

        public void ClearPanel(DailyRewardDayUI panelUI)
        {
            panelUI.SetAnimatorEnabled(false);
            panelUI.SetCheckmarkActive(false);
            panelUI.SetGlowActive(false);
            panelUI.SetRewardActive(false);
        }
    }
}

/*
 * Lays out the next-level preview: after the reset it shows the level and the experience title,
 * and wires and shows only the close button, with no continue callback.
 */
using MyBeautyFactory;

public class NextLevelPanelViewStrategy : LevelUpPanelViewStrategy
{
    public override void SetView(LevelUpScreenData levelUpData, LevelUpScreenUI levelUpScreen)
    {
        ClearPanel(levelUpScreen);

        levelUpScreen.SetLevel(levelUpData.Level);
        levelUpScreen.SetNextLevelTitle(levelUpData.currentExp,levelUpData.expGoalToNextLevel);
        levelUpScreen.SetCloseButton(levelUpData.onCloseClick);
        levelUpScreen.SetCloseButtonActive(true);
    }
}

/*
 * Level-up screen views. ClearPanel empties the unlocked feature scroll and hides both buttons.
 * The default view then starts the level-up animation and sound, writes the level and title, and
 * shows only the continue button, so the close button stays hidden.
 */
using UnityEngine;

namespace MyBeautyFactory {
    public abstract class LevelUpPanelViewStrategy {
        public abstract void SetView(LevelUpScreenData levelUpData, LevelUpScreenUI levelUpScreen);

        protected void ClearPanel(LevelUpScreenUI levelUpScreen) {
            levelUpScreen.GetUnlockedFeatureScroll().ClearScroll();
            levelUpScreen.SetCloseButtonActive(false);
            levelUpScreen.SetContinueButtonActive(false);
        }
    }

    public class DefaultLevelUpPanelViewStrategy : LevelUpPanelViewStrategy {
        public override void SetView(LevelUpScreenData levelUpData, LevelUpScreenUI levelUpScreen) {
            ClearPanel(levelUpScreen);
            // The trigger name must match a trigger in the screen's animator.
            levelUpScreen.SetAnimatorTrigger("lvl_up");
            SoundsController.Instance.PlayLvlUp();
            levelUpScreen.SetLevel(levelUpData.Level);
            levelUpScreen.SetNewLevelTitle();
            levelUpScreen.SetContinueButton(levelUpData.onContinueClick);
            levelUpScreen.SetContinueButtonActive(true);
        }
    }
}

/// <summary>
/// Holds when the player is at level 6 or higher and the linear step tag id has reached
/// disable_recipedoor.
/// </summary>
public class ShowConciergeButtonTutorialCondition : BaseTutorialLinearCondition {
    public ShowConciergeButtonTutorialCondition() {
    }

    public override bool IsFulfilled() {
        if (GameState.Get().actualLevel >= 6 && currentStepTagId >= (int)StepTag.disable_recipedoor) {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Holds once the linear tutorial's current step tag id reaches hospital_questlines_01 or any later
/// enum value.
/// </summary>
public class EnableClickConciergeHutTutorialCondition : BaseTutorialLinearCondition {
    public EnableClickConciergeHutTutorialCondition() {
    }

    public override bool IsFulfilled() {
        return currentStepTagId >= (int)StepTag.hospital_questlines_01;
    }
}

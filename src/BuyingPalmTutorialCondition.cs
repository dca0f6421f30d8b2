/*
 * Non-linear condition that holds only when the active quest step's tag equals the given step tag
 * and the supplied tag string is exactly "palm3".
 */
using UnityEngine;

public class BuyingPalmTutorialCondition : BaseTutorialNonLinearCondition {
    protected readonly StepTag baseTutorialStep;
    protected readonly string tag;
    public BuyingPalmTutorialCondition(StepTag baseTutorialStep, string tag) {
        this.baseTutorialStep = baseTutorialStep;
        this.tag = tag;
    }


    public override bool IsFulfilled() {
        if (currentStepTag == baseTutorialStep && tag == "palm3") {
            return true;
        }

        return false;
    }
}

/*
 * Tutorial conditions take a snapshot of the active tutorial step when they are built. The base
 * constructor asks the subclass for the current step, then derives the step info, its tag and the
 * tag's integer id, falling back to StepTag.None whenever the step or its info is null. The linear
 * and non-linear variants differ only in which set on the controller they read. Because the
 * snapshot is taken once, a new object is needed to see a later step.
 */
using UnityEngine;

public abstract class BaseTutorialCondition {
    protected readonly StepTag currentStepTag;
    protected readonly int currentStepTagId;

    protected readonly HospitalTutorialStep stepInfo;
    protected readonly BaseTutorialStep step;

    public abstract bool IsFulfilled();
    protected abstract BaseTutorialStep GetCurrentStep();

    /// <summary>
    /// GetCurrentStep is virtual-dispatched from this base constructor, so an override runs before
    /// any subclass constructor body and must not depend on subclass fields.
    /// </summary>
    public BaseTutorialCondition() {
        step = GetCurrentStep();
        stepInfo = step == null ? null : step.GetStepInfo();
        currentStepTag = stepInfo == null ? StepTag.None : stepInfo.StepTag;
        currentStepTagId = (int)currentStepTag;
    }
}

public abstract class BaseTutorialLinearCondition : BaseTutorialCondition {
    protected BaseTutorialLinearCondition() {
    }

    protected override BaseTutorialStep GetCurrentStep() {
        return TutorialController_MBF.Instance.LinearTutorialSet == null ? null :
            TutorialController_MBF.Instance.LinearTutorialSet.CurrentStep == null ? null :
            TutorialController_MBF.Instance.LinearTutorialSet.CurrentStep;
    }
}

public abstract class BaseTutorialNonLinearCondition : BaseTutorialCondition {
    protected BaseTutorialNonLinearCondition() {
    }

    protected override BaseTutorialStep GetCurrentStep() {
        return TutorialController_MBF.Instance.CurrentQuestTutorialSet == null ? null :
            TutorialController_MBF.Instance.CurrentQuestTutorialSet.CurrentStep == null ? null :
            TutorialController_MBF.Instance.CurrentQuestTutorialSet.CurrentStep;
    }

}

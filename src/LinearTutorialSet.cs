/*
 * This tutorial set walks the linear step list from the controller's database, starting either at
 * the beginning or at a given tag. Activating any of its steps clears the controller's current
 * quest set, and ending the set destroys its current step.
 */
using Hospital;
using UnityEngine;

public class LinearTutorialSet : BaseTutorialSet {
    StepTag stepTag = StepTag.None;

    /// <summary>
    /// stepTag picks the starting step. StepTag.None starts from the first non-null slot through
    /// SetNextStep.
    /// </summary>
    public LinearTutorialSet(InputData data, StepTag stepTag = StepTag.None) : base(data) {
        this.stepTag = stepTag;
    }

    public override void OnStart() {
        if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"onStart {GetType()}");
        steps = TutorialController_MBF.Instance.Database.GetLinearSteps();
        if (stepTag == StepTag.None) {
            if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"Setting up first linear tutorial step");
            SetNextStep();
        } else {
            // Starts only at the first matching non-null entry. If no entry matches, a log is
            // written and no step becomes active.
            for (int i = 0; i < steps.Count; i++) {
                if (steps[i] != null && steps[i].StepTag == stepTag) {
                    SetStep(steps[i], true, true);
                    return;
                }
            }
            if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"LinearSet -> {stepTag} not found in linear steps database!");
        }
    }

    protected override string GetSetTag() {
        return GetType().ToString();
    }

    public override void OnStepActivate() {
        TutorialController_MBF.Instance.CurrentQuestTutorialSet = null;
    }

    public override void OnTutorialEnded() {
        currentStep.OnDestroy();
    }
}

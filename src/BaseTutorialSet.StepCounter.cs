/*
 * A tutorial set moves through its step array with a private cursor and ends itself when no
 * further step exists. SetNextStep gets the next step from _ChooseNewStep, which can rebuild the
 * cursor from the current step's index or move it back one to run the current step again, skips
 * null slots, and advances past the step it returns. A null result either defers to
 * HasConditionOnStepCompleted or runs OnTutorialEnded and tells the controller to end the set. A
 * found step notifies the controller and then calls OnStepActivate. SetStep jumps by tag instead,
 * and InputData is a chainable holder for a start tag, a step and a step array.
 */
using IsoEngine;
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public interface ITutorialSet {
    void OnStart();
    void OnDestroy();
}

public abstract partial class BaseTutorialSet {

    /// <summary>
    /// Index of the next slot in steps to hand out. _ChooseNewStep leaves it one past the slot it
    /// returned, so the active step normally sits at counter - 1.
    /// </summary>
    private int counter;

    protected int dbgStepTag = 10000;

    protected string setTag;

    protected bool onTuutorialEndCaled = false;

    /// <summary>
    /// When a subclass returns true, ending the set through SetNextStep also asks Tutorial_MBF to
    /// activate the tutorial on change.
    /// </summary>
    public virtual bool Negate() => false;
    public virtual bool ExecuteOnComplete() => true;
    public virtual bool ExecuteOnCondition() => false;

    /// <summary>
    /// Same as passing restartCounting false, so the cursor is not rebuilt from the current step's
    /// index.
    /// </summary>
    public void SetNextStep(bool reExecuteCurrentStep) {
        SetNextStep(reExecuteCurrentStep, false);
    }

    /// <summary>
    /// reExecuteCurrentStep moves the cursor back one, so the current step is chosen again when it
    /// executes on complete or has a fulfilled condition. restartCounting first resets the cursor
    /// from the current step's index.
    /// </summary>
    public void SetNextStep(bool reExecuteCurrentStep, bool restartCounting) {
        if (TutorialValues_MBF.isTutorialLogsEnabled) {
            if (currentStep != null)
                HardLog(false, $"SetHospitalNextStep From step {currentStep.GetStepInfo().stepTag} -> ({currentStep.name}) to ");
            else {
                HardLog(false, $"SetHospitalNextStep From step NULL ");
            }

        }

        currentStep = _ChooseNewStep(StepTag.None, reExecuteCurrentStep, restartCounting);

        if (currentStep == null) {
            // currentStep is already null at this point. The base HasConditionOnStepCompleted
            // returns false, so by default the set ends here.
            if (HasConditionOnStepCompleted(currentStep)) {
                Debug.Log("I have a condition! ");
            } else {

                OnTutorialEnded();
                TutorialController_MBF.Instance.EndTutorialSet();

                if (Negate()) {
                    Tutorial_MBF.get.ActivateTutorialOnChange();
                }
            }

        } else {
            if (TutorialValues_MBF.isTutorialLogsEnabled) {
                if (currentStep.GetStepInfo() != null)
                    HardLog(false, $"  {currentStep.GetStepInfo().stepTag} -> {currentStep.name}");
            }

            // The controller is notified before the set's own OnStepActivate hook runs.
            TutorialController_MBF.Instance.QuestTutorialSetStepActivated();
            OnStepActivate();
        }
    }

    /// <summary>
    /// Jumps to the step with the given tag. With showOnlyIfCurrent set, the call is ignored while
    /// no step is active. A tag with no matching step is handled like reaching the end: the set
    /// ends unless HasConditionOnStepCompleted reports a condition.
    /// </summary>
    public void SetStep(StepTag stepTagToShow, bool showOnlyIfCurrent, bool execute = false) {

        if (showOnlyIfCurrent && currentStep == null) {
            if (TutorialValues_MBF.isTutorialLogsEnabled) {
                HardLog(false, $"SetTutorialStep  {stepTagToShow} Skiped because showOnlyIfCurrent is true and current step is null not showing new step");
            }
            return;
        }

        HospitalTutorialStep step = _GetStep(stepTagToShow);

        if (step) {
            SetStep(step, showOnlyIfCurrent);
        } else {
            if (HasConditionOnStepCompleted(currentStep)) {
                Debug.Log("I have a condition! ");
            } else {
                OnTutorialEnded();
                TutorialController_MBF.Instance.EndTutorialSet();
            }

            if (TutorialValues_MBF.isTutorialLogsEnabled) {
                HardLog(false, $"SetTutorialStep Ending because we have reached the end!  {stepTagToShow}");
            }
        }
    }

    protected virtual bool HasConditionOnStepCompleted(BaseTutorialStep step) {
        return false;
    }

    /// <summary>
    /// Worked example: steps has 5 slots, the current step has index 2, and counter is 3. With
    /// reCount the cursor is set to 3. If reExecute also applies, it drops to 2, slot 2 is
    /// returned, and counter ends at 3 again. Without reExecute, slot 3 (or the next non-null slot)
    /// is returned and counter ends at 4.
    /// </summary>
    BaseTutorialStep _ChooseNewStep(StepTag tag = StepTag.None, bool reExecute = false, bool reCount = false) {
        if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"IN CHOOSE NEW STEP");
        // An empty or null array returns null only when no tag is given. A tagged lookup still
        // goes through _GetStep.
        if ((steps == null || steps.Length == 0) && tag == StepTag.None) {
            if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError("Steps Empty");
            return null;
        }

        BaseTutorialStep newStep;
        if (tag == StepTag.None) {

            if (reCount && currentStep != null) {
                if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"recount1 {counter} stepTag {steps[counter].StepTag}");

                counter = currentStep.GetStepIndex() + 1;

                if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"recount2 {counter} stepTag {steps[counter].StepTag}");
            }

            if ((reExecute && currentStep != null && currentStep.ExecuteOnComplete()) ||
                (reExecute && currentStep != null && currentStep.ExecuteOnCondition() && currentStep.IsConditionFulfilled())) {
                counter--;
                if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"reExecute {counter}");
            }

            // Null slots are skipped. If only nulls remain, the cursor stops at steps.Length and
            // null is returned, which ends the set.
            while (counter < steps.Length && steps[counter] == null) {
                counter++;
            }

            if (counter >= steps.Length) {
                newStep = null;
            } else {
                // The stored entry produces the runtime step, and the cursor moves past it so the
                // next call continues after it.
                newStep = steps[counter].GetStep();
                counter++;
            }

        } else {
            // A missing tag gives no step, which ends the set.
            newStep = _GetStep(tag)?.GetStep();
        }

        if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"CHOOSE NEW STEP counter is: {counter}");

        return newStep;
    }

    public void SetSpecialStepCompleted() {
        OnSpecialStepCompleted();
    }

    protected virtual void OnSpecialStepCompleted() {

    }

    /// <summary>
    /// Linear search that returns the first entry whose StepTag matches, so a later duplicate is
    /// never found. With StepTag.None it does not search; it only logs the tags of the non-null
    /// entries and returns null.
    /// </summary>
    HospitalTutorialStep _GetStep(StepTag tag) {
        if (tag != StepTag.None) {
            if (steps.Length == 0) {
                if (TutorialValues_MBF.AreLogsEnabled()) Debug.Log("[TUTORIAL] Steps.Empty when looking for " + tag);
                return null;
            }

            for (int i = 0; i < steps.Length; i++) {
                if (steps[i].StepTag == tag) {
                    if (TutorialValues_MBF.AreLogsEnabled()) Debug.Log("[TUTORIAL] Found step " + tag);
                    return steps[i];
                }
            }

            return null;
        }

        List<StepTag> stepTags = new List<StepTag>();
        for (int j = 0; j < steps.Length; j++) {
            if (steps[j] != null) {
                stepTags.Add(steps[j].StepTag);
            }
        }

        Debug.Log("[TUTORIAL] Not Found step " + tag + " and the list is " + ConstBase.GetString(stepTags));
        return null;
    }

    /// <summary>
    /// Restarts the controller's current tutorial set at the given tag, using InputData with only
    /// the tag filled in.
    /// </summary>
    static public void SetStageStep(StepTag tag) {
        TutorialController_MBF.Instance.RestartTutorialSet(new BaseTutorialSet.InputData().SetStepTag(tag));
    }

    /// <summary>
    /// True only when a current set and a current step both exist and that step's tag equals tag.
    /// </summary>
    static public bool IsStageStep(StepTag tag) {
        return TutorialController_MBF.Instance.CurrentTutorialSet != null && TutorialController_MBF.Instance.CurrentTutorialSet.currentStep != null && TutorialController_MBF.Instance.CurrentTutorialSet.currentStep.GetTag() == tag;
    }

    /// <summary>
    /// Writes an error log only when the global log switch is on and condition is true.
    /// </summary>
    void HardLog(bool condition, string message) {
        if (TutorialValues_MBF.AreLogsEnabled() && condition) {
            Debug.LogError(message);
        }
    }

    protected virtual void OnShow() {
        UIManager.onShowPanel(UiPanel.TutorialStuff);
    }

    protected virtual void OnHide() {

        if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError("DEV -> TRYING TO CLOSE TutorialStuff");
    }

    /// <summary>
    /// Acts only when the current step is a SpecialStepAwaitingTutorialStep. It destroys that step,
    /// clears currentStep, runs the completion hook and then advances. Because currentStep is null
    /// by then, the advance can neither re-execute nor recount from the destroyed step.
    /// </summary>
    public void ForceSpecialStepComplete() {
        if (currentStep is SpecialStepAwaitingTutorialStep) {
            currentStep.OnDestroy();
            currentStep = null;

            OnSpecialStepCompleted();

            SetNextStep();
        }
    }

    public partial class InputData {
        public StepTag stepTag;
        public BaseTutorialStep baseTutorialStep;
        public HospitalTutorialStep[] steps;

        /// <summary>
        /// Starts with no tag and no step. steps stays null until SetSteps is called.
        /// </summary>
        public InputData() {
            stepTag = StepTag.None;
            baseTutorialStep = null;
        }

        /// <summary>
        /// Each setter returns this so the calls can be chained, as SetStageStep does.
        /// </summary>
        public InputData SetStepTag(StepTag stepTag) {
            this.stepTag = stepTag;
            return this;
        }

        public InputData SetBaseTutorailStepInfo(BaseTutorialStep baseTutorialStep) {
            this.baseTutorialStep = baseTutorialStep;
            return this;
        }

        public InputData SetSteps(HospitalTutorialStep[] steps) {
            this.steps = steps;
            return this;
        }

    }
}

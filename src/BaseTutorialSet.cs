/*
 * Runs one tutorial as a chain of step definitions and keeps exactly one step controller active at
 * a time. Derived sets fill `steps`, give the tag used in log messages and decide what happens at
 * the end. `SetNextStep` starts at the first definition or follows the current definition's
 * `NextStep` link. `SetStep` resolves a definition to its controller and hands it to the
 * `CurrentStep` setter, which tears down the old controller before starting the new one.
 */
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class BaseTutorialSet : ITutorialSet
{
    /// <summary>
    /// Assigned once by the constructor and returned by `GetData`; `InputData` carries a progress
    /// counter and a goal.
    /// </summary>
    protected InputData data;

    /// <summary>
    /// The setter runs the old step's `OnDestroy` before the new step's `OnStart`, so the old step
    /// removes its event handlers before the new one adds its own. Assigning null only tears the
    /// old step down, which `OnDestroy` and quest-set endings rely on.
    /// </summary>
    public BaseTutorialStep CurrentStep
    {
        get
        {
            return currentStep;
        }
        set
        {
            if (currentStep != null)
            {
                currentStep.OnDestroy();
            }

            currentStep = value;

            if (currentStep != null)
            {
                currentStep.OnStart();
            }
        }
    }

    /// <summary>
    /// Filled by derived sets. The first entry is where `SetNextStep` begins when no step is
    /// active; later steps are reached through each definition's `NextStep`.
    /// </summary>
    protected List<HospitalTutorialStep> steps;
    protected BaseTutorialStep currentStep;

    public BaseTutorialSet(InputData data)
    {
        this.data = data;
    }

    public virtual void OnUpdate()
    {
        if (CurrentStep != null)
        {
            CurrentStep.OnUpdate();
        }
    }

    public InputData GetData()
    {
        return data;
    }

    /// <summary>
    /// With no active step, the first definition starts with rollback off. Otherwise the finished
    /// step is rewarded and reported while `GetStepInfo` still points at it, and only then is the
    /// next step switched in.
    /// </summary>
    public void SetNextStep()
    {
        if (currentStep == null)
        {
            if (steps == null || steps.Count == 0)
            {
                Debug.LogError("Tutorial_MBF: steps not set for " + GetSetTag());
                return;
            }

            SetStep(steps[0], false);
        }
        else
        {
            currentStep.GiveStepReward();
            HospitalTutorialStep nextStep = currentStep.GetStepInfo().NextStep;

            if (nextStep == null)
            {
                Debug.LogError("Tutorial ended: " + GetSetTag());
                OnTutorialEnded();
                return;
            }        

            // The funnel is reported only for linear sets, using the finished step's tag both as a
            // numeric id and as a name.
            if(this is LinearTutorialSet)
            {
                AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.Tutorial.ToString(), (int)currentStep.GetStepInfo().StepTag,
                    currentStep.GetStepInfo().StepTag.ToString());
            }

            SetStep(nextStep);
        }
    }

    /// <summary>
    /// Linear search that returns the first definition with a matching tag, or null when none
    /// matches.
    /// </summary>
    public HospitalTutorialStep GetStepByTag(StepTag stepTag)
    {
        foreach (var step in steps)
        {
            if (step.StepTag == stepTag)
            {
                return step;
            }
        }

        return null;
    }

    /// <summary>
    /// If `checkRollback` is set and a rollback definition exists, that definition and its
    /// controller replace the requested ones, and the controller is flagged `FromRollback`. A
    /// missing controller is logged and leaves the current step running. `SetData` must come before
    /// the `CurrentStep` assignment, because the setter calls `OnStart`, which reads the step's
    /// definition and set.
    /// </summary>
    public void SetStep(HospitalTutorialStep stepInfo, bool checkRollback = false, bool fromSave = false)
    {
        BaseTutorialStep step = stepInfo.GetController();
        if (step == null)
        {
            Debug.LogError("Controller " + stepInfo.ControllerName + " not exist!");
            return;
        }

        if (checkRollback)
        {
            if (stepInfo.RollbackStep != null)
            {
                step = stepInfo.RollbackStep.GetController();
                if (step == null)
                {
                    Debug.LogError("Controller " + stepInfo.ControllerName + " not exist in rollback step!");
                    return;
                }

                stepInfo = stepInfo.RollbackStep;
                step.FromRollback = true;
            }
        }

        step.FromSave = fromSave;
        step.SetData(stepInfo, this);
        CurrentStep = step;
    }

    public virtual void OnStepActivate()
    {
    }

    public abstract void OnTutorialEnded();
    protected abstract string GetSetTag();

    public virtual void OnStart()
    {
    }
    /// <summary>
    /// Stops the camera following, then clears the current step so that step's `OnDestroy` removes
    /// its handlers.
    /// </summary>
    public virtual void OnDestroy()
    {
        ReferenceHolder.Get().engine.MainCamera.StopFollowing();
        CurrentStep = null;
    }

    public partial class InputData
    {
        public int progress;
        public int goal;
        public string rotatableObjectTag;
        public string medicineTag;

        /// <summary>
        /// Complete once `progress` reaches `goal`. For example, with goal 3, three `AddProgress`
        /// calls starting from 0 make it true. A goal of 0 or less counts as complete at once.
        /// </summary>
        public bool IsCompleted()
        {
            return progress >= goal;
        }

        public void AddProgress()
        {
            progress++;
        }
    }
}

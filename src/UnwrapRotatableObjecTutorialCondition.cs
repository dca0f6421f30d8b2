/*
 * Allows a rotatable object to be unwrapped only once the tutorial reaches its tag's unlock step;
 * tags missing from the table are always allowed.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;

public class UnwrapRotatableObjecTutorialCondition : BaseTutorialLinearCondition
{
    private readonly RotatableObject rotatableObject;

    private Dictionary<string, StepTag> unlockSteps = new Dictionary<string, StepTag>
    {
        { "Massage", StepTag.massage_treatment_unwrap },
    };
    
    public UnwrapRotatableObjecTutorialCondition(RotatableObject rotatableObject)
    {
        this.rotatableObject = rotatableObject;
    }

    public override bool IsFulfilled()
    {
        if (!unlockSteps.ContainsKey(rotatableObject.Tag))
        {
            return true;
        }

        // Compares integer step ids, so any StepTag declared after the unlock step counts as
        // reached.
        return currentStepTagId >= (int) unlockSteps[rotatableObject.Tag];
    }
}

/*
 * Forwards a trigger name to a different Animator assigned in the inspector.
 */
using UnityEngine;

public class PassAnimatorTrigger : MonoBehaviour
{
    [SerializeField] private Animator otherAnimator;

    public void TriggerOtherAnimator(string trigger)
    {
        otherAnimator.SetTrigger(trigger);
    }
}

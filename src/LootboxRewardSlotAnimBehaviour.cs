/*
 * Animator state behaviour that turns entry into states tagged "animState" or "endState" into
 * calls of two static callbacks. Because the callbacks are static, entering a tagged state on any
 * animator using this behaviour notifies the same listeners. With no listener assigned, nothing
 * happens.
 */
using UnityEngine;
using UnityEngine.Events;

public class LootboxRewardSlotAnimBehaviour : StateMachineBehaviour
{
    #region Fields

    private const string animStateTag = "animState";
    private const string endStateTag = "endState";

    /// <summary>
    /// Static, so it is shared by every instance; plain assignment replaces any earlier listener.
    /// </summary>
    public static UnityAction onEnterAnimState;

    public static UnityAction onEnterEndState;

    #endregion

    #region Methods

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsTag(animStateTag))
        {
            OnEnterAnimState();
        }
        if (stateInfo.IsTag(endStateTag))
        {
            OnEnterEndState();
        }
    }

    private void OnEnterAnimState()
    {
        onEnterAnimState?.Invoke();
    }

    private void OnEnterEndState()
    {
        onEnterEndState?.Invoke();
    }

    #endregion
}

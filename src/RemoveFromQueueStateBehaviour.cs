/*
 * Animator state behaviour that invokes the callbacks registered for an Animator whenever a state
 * carrying this behaviour exits. The registry is static, so it is shared by every instance and
 * animator. AddExitAction removes the delegate before adding it, so the same delegate is not
 * invoked twice. RemoveExitAction only subtracts the delegate, so a key can remain with a null
 * value, which OnStateExit skips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RemoveFromQueueStateBehaviour : StateMachineBehaviour
{
    protected static Dictionary<Animator, UnityAction> exitActionsDictionary = new Dictionary<Animator, UnityAction>();

    public static void AddExitAction(Animator animator, UnityAction action)
    {
        if (exitActionsDictionary.ContainsKey(animator))
        {
            exitActionsDictionary[animator] -= action;
            exitActionsDictionary[animator] += action;
        }
        else
        {
            exitActionsDictionary.Add(animator, action);
        }
    }

    public static void RemoveExitAction(Animator animator, UnityAction action)
    {
        if (!exitActionsDictionary.ContainsKey(animator))
        {
            return;
        }

        exitActionsDictionary[animator] -= action;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UnityAction action = null;
        exitActionsDictionary.TryGetValue(animator, out action);

        action?.Invoke();
    }

}

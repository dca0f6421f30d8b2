/*
 * Runs a callback when an animator leaves the state this behaviour is attached to. The callbacks
 * are kept per Animator in a static dictionary that all instances share. Keys are never removed,
 * only emptied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TaskIndicatorIdleStateBehaviour : StateMachineBehaviour
{
    protected static Dictionary<Animator, UnityAction> exitActionsDictionary = new Dictionary<Animator, UnityAction>();

    public static void AddExitAction(Animator animator, UnityAction action)
    {
        if (!exitActionsDictionary.ContainsKey(animator))
        {
            exitActionsDictionary.Add(animator, action);
        }
        else
        {
            // Removing before adding stops the same delegate instance from being registered twice.
            exitActionsDictionary[animator] -= action;
            exitActionsDictionary[animator] += action;
        }
    }

    public static void RemoveExitAction(Animator animator, UnityAction action)
    {
        if (!exitActionsDictionary.ContainsKey(animator))
            return;

        // Removing the last delegate leaves null under the key, which OnStateExit skips.
        exitActionsDictionary[animator] -= action;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UnityAction exitAction = null;
        exitActionsDictionary.TryGetValue(animator, out exitAction);

        if (exitAction != null)
        {
            exitAction();
        }
    }
}

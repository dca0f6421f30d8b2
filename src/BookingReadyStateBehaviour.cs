/*
 * Lets UI code attach callbacks that run when an animator leaves a state carrying this behaviour.
 * A static dictionary, shared by every instance, maps each Animator to one combined delegate,
 * which OnStateExit runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BookingReadyStateBehaviour : StateMachineBehaviour
{
    protected static Dictionary<Animator, UnityAction> exitActionsDictionary = new Dictionary<Animator, UnityAction>();

    public static void AddExitAction(Animator animator, UnityAction action)
    {
        if(!exitActionsDictionary.ContainsKey(animator))
        {
            exitActionsDictionary.Add(animator, action);

        }
        else
        {
            // Removing before adding stops the same delegate from being subscribed twice, so
            // re-registering it still runs once per exit.
            exitActionsDictionary[animator] -= action;
            exitActionsDictionary[animator] += action;
        }
    }

    public static void RemoveExitAction(Animator animator, UnityAction action)
    {
        if (!exitActionsDictionary.ContainsKey(animator)) return;

        exitActionsDictionary[animator] -= action;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UnityAction action = null;

        exitActionsDictionary.TryGetValue(animator, out action);

        if(action != null)
        {
            action.Invoke();
        }
    }
}

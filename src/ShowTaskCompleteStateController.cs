/*
 * Lets code outside an Animator react when a state using this behaviour exits. A static dictionary
 * shared by every instance maps each Animator to one combined callback: AddExitAction registers,
 * RemoveExitAction unregisters, and OnStateExit calls whatever is stored for the exiting animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShowTaskCompleteStateController : StateMachineBehaviour
{
    protected static Dictionary<Animator, UnityAction> exitActionsDictionary = new Dictionary<Animator, UnityAction>();

    public static void AddExitAction(Animator animator, UnityAction action)
    {

        List<Animator> toDelete = new List<Animator>();

        // Keys that compare equal to null, which under Unity's equality includes destroyed
        // animators, are gathered first and removed after the loop, because a dictionary can't
        // change while its keys are enumerated.
        foreach (var animat in exitActionsDictionary.Keys)
        {
            if (animat != null)
            {
                if (animat.gameObject == null) { toDelete.Add(animat); } //animator was destroyed and can't do it itself
            }
            else
            {
                toDelete.Add(animat); //safety cleanup 
            }
        }

        foreach (Animator deletableAnimator in toDelete)
        {
            exitActionsDictionary.Remove(deletableAnimator);
        }

        if (!exitActionsDictionary.ContainsKey(animator))
        {
            exitActionsDictionary.Add(animator, action);
        }
        else
        {
            // Removing before adding stops a delegate being added twice: registering the same
            // action A twice still calls A once per exit.
            exitActionsDictionary[animator] -= action;
            exitActionsDictionary[animator] += action;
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

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //NOTIFY that progress bar animation on the quest button is complete
        UnityAction unityEvent = null;
        exitActionsDictionary.TryGetValue(animator, out unityEvent);

        if (unityEvent != null)
        {
            unityEvent();
        }
    }
}

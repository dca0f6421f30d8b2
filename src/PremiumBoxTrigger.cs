/*
 * Animator state behaviour that logs every state entry. When the entered state has the
 * BoxShowingup tag, it calls the static onBoxAppeared callback if one is set; all instances share
 * that callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class PremiumBoxTrigger : StateMachineBehaviour
{
    private const string boxShowingTagHash = "BoxShowingup";
    public static UnityAction onBoxAppeared;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Enter showingup box animation");
        if (stateInfo.IsTag(boxShowingTagHash))
        {
            OnBoxAppeared();
        }
    }

    void OnBoxAppeared()
    {
        if (onBoxAppeared != null)
        {
            onBoxAppeared();
        }
    }
}

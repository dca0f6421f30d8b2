/*
 * Each time the object is enabled, waits a delay from GameState.RandomFloat(0, 2) on the MEC
 * Timing scheduler, then sets the Animator's CaseJumping trigger.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class DepotCaseController : MonoBehaviour
{
    private Animator animator;

    // Use this for initialization
    private void Awake()
    {
        // Awake runs before OnEnable, so the animator is set before the coroutine can use it.
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        Timing.RunCoroutine(DelayedJumping(GameState.RandomFloat(0f, 2f)));
    }
    //Jumping
    IEnumerator<float> DelayedJumping(float delay)
    {
        yield return Timing.WaitForSeconds(delay);
        animator.SetTrigger("CaseJumping");
    }
}

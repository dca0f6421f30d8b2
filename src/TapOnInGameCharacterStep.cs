/*
 * Completes at once: it subscribes to nothing, and PostShowStep logs an error message and advances
 * to the next step.
 */
using MyBeautyFactory;
using UnityEngine;

public class TapOnInGameCharacterStep : BaseTutorialStep {

    protected override void SubscribeToCompleteNotification ()
    {
    }

    protected override void PostShowStep ()
    {
        Debug.LogError ("Show in game Martha");
        set.SetNextStep ();
    }

    public override void OnDestroy ()
    {
        base.OnDestroy ();
    }
}

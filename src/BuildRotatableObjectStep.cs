/*
 * Tutorial step whose completion hook only logs an error naming the step and subscribes to
 * nothing.
 */
using MyBeautyFactory;
using UnityEngine;
using Hospital;

public class BuildRotatableObjectStep : BaseTutorialStep
{
    protected override void SubscribeToCompleteNotification()
    {
        Debug.LogError("SubscribeToCompleteNotification: BuildRotatableObjectStep");
    }
}

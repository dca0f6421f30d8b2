/*
 * Tutorial step that advances once the player drags the rotatable object named by the step's
 * CameraTargetRotatableObjectTag to a new position. PostShowStep records the object and its
 * starting position, and each stop-dragging notification is compared against them. Closing the
 * RotateUI panel instead clears the current step and ends the tutorial.
 */
using System;
using Hospital;
using IsoEngine;
using MyBeautyFactory;

public class MoveRotatableObjectStep : BaseTutorialStep
{
    private RotatableObject rotatableObject;
    private Vector2i startPos;
    
    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.RotatableObjectStopDragging.Notification +=
            RotatableObjectStopDragging_Notification;
        
        UIComponent.OnClose += UIComponent_OnClose;
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.RotateUI)
        {
            currentStep.CurrentStep = null;
            currentStep.OnTutorialEnded();
        }
    }
    
    private string GetRotatableTag()
    {
        return this.stepInfo.CameraTargetRotatableObjectTag;
    }
    
    protected override void PostShowStep()
    {
        RotatableObject rotObject = HospitalAreasMapController.Map.FindRotatableObject(GetRotatableTag());
        rotatableObject = rotObject;
        // The lookup result is dereferenced directly, so a tag with no matching object throws
        // here.
        startPos = rotObject.position;
    }
    
    private void RotatableObjectStopDragging_Notification(SetCurrentlyPointedMachineEventArgs eventArgs)
    {
        // Dropping the object back where it started, or finishing a drag of any other object, does
        // not advance the step.
        if(rotatableObject == eventArgs.obj && !startPos.Equals(eventArgs.obj.position))
            this.currentStep.SetNextStep();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.RotatableObjectStopDragging.Notification -=
            RotatableObjectStopDragging_Notification;
        UIComponent.OnClose -= UIComponent_OnClose;
    }
}

/*
 * Guides the player to the rotatable object named by the step's CameraTargetRotatableObjectTag and
 * advances when a click-working notification arrives for an object with that tag. As its condition
 * it inspects the first client in RelaxRoom9. If that client is going to diagnosis or is in bed,
 * the step waits for a diagnosis-room entry of the step's diagRoomType while the client is
 * followed. If the client is already healing, the condition is fulfilled at once. A
 * diagnosis-ended notification sends the tutorial to the step from GetPrevStep(CURE_STEP), when
 * there is one.
 */
using System;
using Hospital;

public class GoToServiceStep : BaseTutorialStep
{
    private const int CURE_STEP = 0;
    
    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.OnClickWorking.Notification += OnClickWorking_Notification;
    }
    
    private void DiagnoseEneded_Notification(PatientCardOpenedEventArgs eventArgs)
    {
        HospitalTutorialStep curStep = GetPrevStep(CURE_STEP);
        if (curStep != null)
            currentStep.SetStep(curStep);
    }
    
    void OnClickWorking_Notification(DummyRemovedEventArgs eventArgs)
    {
        // Equals is called on the step's tag string, so a null tag would throw here.
        if(this.stepInfo.CameraTargetRotatableObjectTag.Equals(eventArgs.Obj.Tag))
            this.currentStep.SetNextStep();
    }
    
    protected override void PostShowStep()
    {
        RotatableObject machineTarget = HospitalAreasMapController.Map.FindRotatableObject(
            stepInfo.CameraTargetRotatableObjectTag);
        
        TutorialUIController_MBF.Instance.ShowIndictator(machineTarget,
            TutorialUIController_MBF.HandAnimType.point_down);
    }
    
    protected override void SubscribeToConditionNotification()
    {
        RotatableObject room9 = HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom9");
        
        if (room9 != null)
        {
            // The cast assumes the object found as RelaxRoom9 is a HospitalRoom; any other type
            // throws InvalidCastException.
            HospitalRoom room = (HospitalRoom) room9;
            IHospitalPatient clientToWork = null;
            // Only the first client is taken; an empty list leaves clientToWork null and skips all
            // state handling below.
            foreach (IHospitalPatient client in room.patientList)
            {
                clientToWork = client;
                break;
            }

            if (clientToWork != null)
            {
                if (clientToWork.GetState() is HospitalPatientGoToDiagRoomState 
                    || clientToWork.GetState() is HospitalPatientInBedState)
                {
                    ReferenceHolder.Get().clientController.OnDiagEnter +=
                        ClientController_OnDiagEnter;

                    clientToWork.StartFollowing();
                }
                else if (clientToWork.GetState() is HospitalPatientHealingState)
                {
                    SetConditionFulified();
                }
            }
        }

        // Attached in every case, even when the condition was already fulfilled above or the room
        // was not found.
        NotificationCenter.Instance.DiagnoseEneded.Notification +=
            DiagnoseEneded_Notification;
    }

    void ClientController_OnDiagEnter(DiagRoomType diagRoomType)
    {
        if (diagRoomType == this.stepInfo.diagRoomType)
        {
            ReferenceHolder.Get().clientController.OnDiagEnter -=
                ClientController_OnDiagEnter;
            SetConditionFulified();
        }
    }
    
    public override void OnDestroy()
    {
        HideInGameIndicator();
        // Camera following is stopped on destroy whether or not this step started it.
        ReferenceHolder.Get().engine.MainCamera.StopFollowing();
        ReferenceHolder.Get().clientController.OnDiagEnter -=
            ClientController_OnDiagEnter;
        NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;
        NotificationCenter.Instance.DiagnoseEneded.Notification -= DiagnoseEneded_Notification;
        base.OnDestroy();
    }

    protected override bool HasCondition()
    {
        return true;
    }
}

using UnityEngine;

/// <summary>
/// Points the in-world indicator at the step's target object and advances when small talk opens.
/// Opening the service popup hides the pointer and the popup's customer panel. Closing the popup
/// shows the pointer again. The step's condition depends on the first patient of "RelaxRoom9". A
/// patient going to the diagnosis room or in bed starts following, and the condition waits for
/// entry into the step's diagnosis room type. A healing patient fulfils it at once. Any other
/// state, or no room or patient, leaves the condition unfulfilled.
/// </summary>
public class SmallTalkOnIconClickStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(-205, -64);

    public SmallTalkOnIconClickStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.SmallTalkOpened.Notification += this.SmallTalkOpened_Notification;
        UIComponent.OnClose += this.UIComponent_OnClose;
        UIComponent.OnShow += this.UIComponent_OnShow;
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup)
        {
            this.HideInGameIndicator();
            MyBeautyFactory.ServiceScreenUI service = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<MyBeautyFactory.ServiceScreenUI>();
            if (service != null)
            {
                // The customer panel is deactivated every time the service popup opens during this
                // step.
                service.customerPanel.gameObject.SetActive(false);
            }
        }
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup)
        {
            // Re-runs PostShowStep to point at the target object again after the popup closes.
            PostShowStep();
        }
    }

    private void SmallTalkOpened_Notification(BaseNotificationEventArgs eventArgs)
    {
        set.SetNextStep();
    }

    protected override void PostShowStep()
    {
        // The object is looked up on every call.
        Hospital.RotatableObject rotatable = Hospital.HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag, false);

        TutorialUIController_MBF.Instance.ShowIndictator(rotatable, TutorialUIController_MBF.HandAnimType.point_down);
    }

    protected override void SubscribeToConditionNotification()
    {
        Hospital.RotatableObject rotatable = Hospital.HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom9", false);
        if (rotatable != null)
        {
            // The cast throws if the object found under that name is not a HospitalRoom.
            HospitalRoom room = (HospitalRoom)rotatable;
            IHospitalPatient p = null;
            // Only the first patient in the room's list is examined.
            foreach (IHospitalPatient item in room.patientList)
            {
                p = item;
                break;
            }

            if (p != null)
            {
                if (p.GetState() is Hospital.HospitalPatientGoToDiagRoomState || p.GetState() is Hospital.HospitalPatientInBedState)
                {
                    // The handler is attached before StartFollowing, so the OnDiagEnter event that
                    // follows reaches this step.
                    ReferenceHolder.Get().clientController.OnDiagEnter += this.ClientController_OnDiagEnter;
                    p.StartFollowing();
                }
                else if (p.GetState() is Hospital.HospitalPatientHealingState)
                {
                    this.SetConditionFulified();
                }
            }
        }
    }

    private void ClientController_OnDiagEnter(Hospital.DiagRoomType diagRoomType)
    {
        // Entries into other diagnosis room types are ignored, and the handler stays attached.
        if (diagRoomType == stepInfo.diagRoomType)
        {
            ReferenceHolder.Get().clientController.OnDiagEnter -= this.ClientController_OnDiagEnter;
            this.SetConditionFulified();
        }
    }

    public override void OnDestroy()
    {
        this.HideInGameIndicator();
        // Detached here too, in case the patient never entered the expected room.
        ReferenceHolder.Get().clientController.OnDiagEnter -= this.ClientController_OnDiagEnter;
        NotificationCenter.Instance.SmallTalkOpened.Notification -= this.SmallTalkOpened_Notification;
        UIComponent.OnClose -= this.UIComponent_OnClose;
        UIComponent.OnShow -= this.UIComponent_OnShow;
        base.OnDestroy();
    }

    protected override bool HasCondition()
    {
        return true;
    }
}

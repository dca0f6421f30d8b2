using UnityEngine;

/// <summary>
/// Waits for the player to close small talk, then advances. The step skips ahead at once if the
/// first patient of "RelaxRoom9" is returning to bed or already in bed. If a client is cured first,
/// the tutorial returns to the step GetPrevStep gives for index 0. After showing, a countdown of
/// arrowDelay seconds runs frame by frame in OnUpdate.
/// </summary>
public class SmallTalkStep : BaseTutorialStep
{
    private const int SKIP_NEXT_STEP = 0;
    private bool timerEnabled;
    private float timer;

    private readonly Vector2 arrowPosition = new Vector2(-250, 180);

    private int arrowDelay = 6;

    public SmallTalkStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        // The patient is already back at or in bed, so this step advances without subscribing.
        if (CheckIfPatientIsInRelaxRoom())
        {
            set.SetNextStep();
            return;
        }

        NotificationCenter.Instance.SmallTalkClosed.Notification += SmallTalkClosed_Notification;
        NotificationCenter.Instance.ClientCured.Notification += ClientCured_Notification;
    }

    protected override void PostShowStep()
    {

        // Example: with arrowDelay 6, about 6 seconds of frame time pass before timerEnabled turns
        // false.
        this.timer = this.arrowDelay;
        this.timerEnabled = true;
    }

    public override void OnUpdate()
    {
        if (this.timerEnabled)
        {
            this.timer -= Time.deltaTime;
            if (this.timer <= 0)
            {
                this.timerEnabled = false;
            }
        }

    }

    private void ClientCured_Notification(ClientCuredEventArgs eventArgs)
    {
        // Detached before rewinding, so one cure causes a single jump back.
        NotificationCenter.Instance.ClientCured.Notification -= ClientCured_Notification;

        HospitalTutorialStep stepprev = GetPrevStep(SKIP_NEXT_STEP);
        if (stepprev != null)
        {
            set.SetStep(stepprev, false, false);
        }
    }

    private void SmallTalkClosed_Notification(BaseNotificationEventArgs eventArgs)
    {
        set.SetNextStep();
    }

    public override void OnDestroy()
    {
        NotificationCenter.Instance.SmallTalkClosed.Notification -= SmallTalkClosed_Notification;
        NotificationCenter.Instance.ClientCured.Notification -= ClientCured_Notification;
        HideUiIndicator();
        base.OnDestroy();
    }

    /// <summary>
    /// Inspects only the first patient of "RelaxRoom9". A missing room, a missing patient or any
    /// other state returns false.
    /// </summary>
    private bool CheckIfPatientIsInRelaxRoom()
    {
        Hospital.RotatableObject rotatable = Hospital.HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom9", false);
        if (rotatable != null)
        {
            HospitalRoom room = (HospitalRoom)rotatable;
            IHospitalPatient p = null;
            foreach (IHospitalPatient item in room.patientList)
            {
                p = item;
                break;
            }

            if (p != null)
            {
                if (p.GetState() is Hospital.HospitalPatientReturnToBedState || p.GetState() is Hospital.HospitalPatientInBedState)
                {
                    return true;
                }
            }
        }

        return false;
    }
}

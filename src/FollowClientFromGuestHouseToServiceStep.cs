/*
 * Follows a lobby client to a diagnosis room. If the client is heading to, lying in, or waiting
 * for a diagnosis room, the step listens for a diagnosis-room entry, which advances it, and for a
 * service end, which sets an earlier step; it also starts the delay. If the client is already
 * being healed, the step advances. When the delay ends, an open service popup is closed and the
 * camera follows that client.
 */
using System.Collections.Generic;
using Hospital;
using MyBeautyFactory;

public class FollowClientFromGuestHouseToServiceStep : DelayedArrowTutorialStep
{
	private const int SKIP_TO_COLLECT_REWARD_STEP = 0;

	private IHospitalPatient pat;


	protected override void SubscribeToCompleteNotification()
	{
		ReferenceHolder.Get().clientController.OnDiagEnter += ClientController_OnDiagEnter;
	}

	private void ServiceEneded_Notification(PatientCardOpenedEventArgs eventArgs)
	{
		HospitalTutorialStep prevStep = GetPrevStep(SKIP_TO_COLLECT_REWARD_STEP);
		if (prevStep != null)
		{
			set.SetStep(prevStep, false, false);
		}
	}

	private void ClientController_OnDiagEnter(DiagRoomType diagRoomType)
	{
		set.SetNextStep();
	}

	protected override void SubscribeToConditionNotification()
	{
		LinkedList<ClientQueue> clients = ReferenceHolder.Get().LobbySpawner.Clients;
		foreach (ClientQueue client in clients)
		{
			pat = client.patient;
			if (pat.GetState() is HospitalPatientGoToDiagRoomState ||
			    pat.GetState() is HospitalPatientInBedState ||
			    pat.GetState() is HospitalPatientWaitState)
			{
				ReferenceHolder.Get().clientController.OnDiagEnter += ClientController_OnDiagEnter;
				NotificationCenter.Instance.ServiceEneded.Notification += ServiceEneded_Notification;
				StartCounting();
			}
			else if (pat.GetState() is HospitalPatientHealingState)
			{
				set.SetNextStep();
			}

			// The break means only the first queued client is examined; an empty queue subscribes
			// nothing and starts no countdown.
			break;
		}
	}

	protected override bool HasCondition()
	{
		return true;
	}

	public override void OnDestroy()
	{
		ReferenceHolder.Get().engine.MainCamera.StopFollowing();
		ReferenceHolder.Get().clientController.OnDiagEnter -= ClientController_OnDiagEnter;
		NotificationCenter.Instance.ServiceEneded.Notification -= ServiceEneded_Notification;
		base.OnDestroy();
	}

	protected override float GetArrowDelay()
	{
		return 1f;
	}

	protected override void ShowDelayedIndicator()
	{
		ServiceHoverInitializer servicePopup = UIManager.onGetPanelReference(UiPanel.ServicePopup)
			.GetComponent<ServiceHoverInitializer>();
		if (servicePopup.gameObject.activeSelf)
		{
			servicePopup.Exit();
		}

		if (pat != null)
		{
			pat.StartFollowing();
		}
	}
}

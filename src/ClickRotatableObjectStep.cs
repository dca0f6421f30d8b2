/*
 * Waits for the player to click a target rotatable object, reported through OnClickWorking or
 * OnClickLocked (handled identically). For tags listed in badgeSteps, a badge click carrying the
 * target tag also completes the step. Several tags get special handling. A level 6 step advances
 * at once when client 100 is missing. The hair salon step moves back once the tracked wave has
 * passed, and the guest house step does the same when its gate is unlocked. Two diah tags end the
 * whole tutorial. ShowDelayedIndicator places the arrow, and OnDestroy clears the badge callback
 * and all subscriptions.
 */
using Hospital;
using System.Linq;
using System.Collections.Generic;
using BadgeSystem;


public class ClickRotatableObjectStep : DelayedArrowTutorialStep
{
	/// <summary>
	/// Client ID checked with IsClientWithIDExist for level_6_premium_next_treatment_open.
	/// </summary>
	private const long clientID = 100;
	private const int SKIP_STEP = 0;
	/// <summary>
	/// Only the keys are read, through ContainsKey; the bool values are unused by this class.
	/// </summary>
	private Dictionary<StepTag, bool> badgeSteps = new Dictionary<StepTag, bool>
	{
		{ StepTag.diah_c2_t1_treat_arrow, true },
		{ StepTag.level_6_premium_next_treatment_open, true }
	};

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.OnClickWorking.Notification += OnClickWorking_Notification;
		NotificationCenter.Instance.OnClickLocked.Notification += OnClickLocked_Notification;

		if(badgeSteps.ContainsKey(stepInfo.StepTag))
		{
			// Assigns rather than adds to the static callback, replacing any previous handler;
			// OnDestroy sets it back to null.
			BadgeController.onBadgeClickedAction = onBadgeClickedAction;
		}
	}

	private void OnClickLocked_Notification(DummyRemovedEventArgs eventArgs)
	{
		OnClickWorking_Notification(eventArgs);
	}

	/// <summary>
	/// The third argument is compared with the camera target tag; on a match the completion work in
	/// OnStepCompleted runs before the set advances.
	/// </summary>
	protected void onBadgeClickedAction(BadgeParent parent, BadgeType type, string arg3)
	{
		if(arg3.Equals(stepInfo.CameraTargetRotatableObjectTag))
		{
			OnStepCompleted();
			set.SetNextStep();
		}
	}

	private void SkipStep()
	{
		HospitalTutorialStep prev = GetPrevStep(SKIP_STEP);
		if (prev != null)
		{
			set.SetStep(prev, false);
		}
	}

	/// <summary>
	/// The first chain advances at once for the level 6 step when its client is missing, and
	/// otherwise starts counting for every tag but guest_house_tap. The second chain is
	/// independent. arrow_on_hair_salon_2 moves back if the wave has already passed, or else waits
	/// for DiagnoseEneded. guest_house_tap moves back if the gate is unlocked, or otherwise starts
	/// counting here, because the first chain skipped it.
	/// </summary>
	protected override void PostShowStep()
	{
		if (stepInfo.StepTag == StepTag.level_6_premium_next_treatment_open && !ReferenceHolder.Get().clientController.IsClientWithIDExist(clientID))
		{
			TutorialUIController_MBF.Instance.KillInGameCloudCoroutine();
			TutorialUIController_MBF.Instance.HideInGamePopup();
			set.SetNextStep();
		}
		else if(stepInfo.StepTag != StepTag.guest_house_tap)
		{
			StartCounting();
		}

		if (stepInfo.StepTag == StepTag.arrow_on_hair_salon_2)
		{
			if (WasSpecificClientEndTreatment())
			{
				SkipStep();
			}
			else
			{
				NotificationCenter.Instance.DiagnoseEneded.Notification += DiagnoseEneded_Notification;
			}
		}
		else if (stepInfo.StepTag == StepTag.guest_house_tap)
		{
			RotatableObject ro = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			if (ro != null && ro is RotatableToUnlock)
			{
				RotatableToUnlock coveredGate = (RotatableToUnlock)ro;
				if (coveredGate.GetObjectState() == RotatableToUnlock.UnlockableObjectState.unlocked)
				{
					TutorialUIController_MBF.Instance.KillInGameCloudCoroutine();
					SkipStep();
					return;
				}
			}

			StartCounting();
		}
	}

	/// <summary>
	/// A null info also moves the set back; otherwise room type, wave number and client-in-wave
	/// number must all match the step's values.
	/// </summary>
	private void DiagnoseEneded_Notification(PatientCardOpenedEventArgs eventArgs)
	{
		if (eventArgs.info == null)
		{
			SkipStep();
			return;
		}

		if (eventArgs.info.GetClientWaveType() == stepInfo.diagRoomType &&
			eventArgs.info.WaveNumber == stepInfo.WaveNumber &&
			eventArgs.info.ClientInWaveNumber == stepInfo.ClientInWaveNumber)
		{
			SkipStep();
		}
	}

	/// <summary>
	/// Example: if the step expects wave 2 and the synchronizer reports wave 3 for the room type,
	/// this returns true (3 &gt; 2); a reported wave 2 returns false.
	/// </summary>
	private bool WasSpecificClientEndTreatment()
	{
		int waveNumber = ClientWaveSynchronizer.Instance.GetWaveNumber(stepInfo.diagRoomType);
		return waveNumber > stepInfo.WaveNumber;
	}

	/// <summary>
	/// diah_c2_t1_treat_arrow ends the tutorial on any click, before the tag is checked. On a
	/// matching click the handler unsubscribes itself before completing, so a repeated click cannot
	/// advance the set again. diah_c2_t3_arrow ends the tutorial when a non-target object is
	/// clicked.
	/// </summary>
	protected void OnClickWorking_Notification(DummyRemovedEventArgs eventArgs)
	{
		if(stepInfo.StepTag == StepTag.diah_c2_t1_treat_arrow)
		{
			set.CurrentStep = null;
			set.OnTutorialEnded();
			return;
		}

		if (eventArgs.Obj.Tag == stepInfo.CameraTargetRotatableObjectTag)
		{
			NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;

			OnStepCompleted();

			set.SetNextStep();
		}
		else if (stepInfo.StepTag == StepTag.diah_c2_t3_arrow)
		{
			set.CurrentStep = null;
			set.OnTutorialEnded();
		}
	}
	#endregion

	#region OnDestroy
	public override void OnDestroy()
	{
		BadgeController.onBadgeClickedAction = null;

		base.OnDestroy();
		HideInGameIndicator();

		NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;
		NotificationCenter.Instance.DiagnoseEneded.Notification -= DiagnoseEneded_Notification;
		NotificationCenter.Instance.OnClickLocked.Notification -= OnClickLocked_Notification;
	}
	#endregion

	/// <summary>
	/// level_6_tap_relax_zone tops up each required item of the relax massage pack to its required
	/// amount. For example, needing 3 with 1 in stock adds 2, while having 4 adds nothing. The
	/// premium level 6 step force-clicks the target object instead.
	/// </summary>
	protected override void OnStepCompleted()
	{
		if (stepInfo.StepTag == StepTag.level_6_tap_relax_zone)
		{
			foreach (var cure in TutorialController_MBF.Instance.Database.relaxMassageBeautyPack.RequiredItems)
			{
				MedicineRef med = cure.med.GetMedicineRef();
				int count = GameState.Get().GetCureCount(med);
				if (count < cure.amount)
				{
					GameState.Get().AddResource(med, cure.amount - count, true, EconomySource.Tutorial);
				}
			}
		}
		else if(stepInfo.StepTag == StepTag.level_6_premium_next_treatment_open)
		{
			RotatableObject ro = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			if(ro != null)
			{
				ro.ForceClick(true, true);
			}
		}
	}

	/// <summary>
	/// For diah_c2_t3_arrow, every RemovableDecoration with the target tag is scanned. The one
	/// whose removableID equals TargetMachineTag is preferred, and otherwise the first tagged one
	/// found is used. Other tags look the object up on the map by tag. Nothing is shown if no
	/// object is found.
	/// </summary>
	protected override void ShowDelayedIndicator()
	{
		RotatableObject ro = null;
		if (stepInfo.StepTag == StepTag.diah_c2_t3_arrow)
		{
			List<RemovableDecoration> list = new List<RemovableDecoration>();

			List<RemovableDecoration> decorations =
				UnityEngine.Object.FindObjectsOfType<RemovableDecoration>().ToList<RemovableDecoration>();
			foreach (RemovableDecoration decoration in decorations)
			{
				if (decoration.Tag.Equals(stepInfo.CameraTargetRotatableObjectTag))
				{
					if (decoration.removableID.Equals(stepInfo.TargetMachineTag))
					{
						ro = decoration;
						break;
					}
					else
					{
						list.Add(decoration);
					}
				}
			}

			if (ro == null && list.Count > 0)
			{
				ro = list[0];
			}
		}
		else
		{
			ro = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
		}

		if (ro != null)
		{
			TutorialUIController_MBF.Instance.ShowIndictator(ro, TutorialUIController_MBF.HandAnimType.point_down);
		}
	}
}

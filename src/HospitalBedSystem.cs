/*
 * Keeps a list of beds keyed by hospital room and ticks their states once per second on a Timing
 * coroutine, which AddBedsToController restarts. On each tick, cooling-down beds count toward
 * waiting, and waiting empty beds ask the boats controller to bring a client. Occupied beds count
 * down their client's auto-discard time, and the client is declined when that time runs out.
 * Patient arrival, completion and discard come in through SetPatientInBed, FreePatientFromBed and
 * DischargePatientFromBed, which set the bed state and the spawn cooldown. Index-based lookups use
 * positions in Beds, and those positions shift as entries are added or purged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using MovementEffects;
using UnityEngine;

public class HospitalBedSystem : MonoBehaviour
{
	public static bool isNewCureAvailable;
	public List<HospitalBed> Beds;
	public IEnumerator<float> updateCorountine;

	/// <summary>
	/// Seconds since Awake, summed from frame deltas.
	/// </summary>
	[HideInInspector]
	public float globalTimer;

	/// <summary>
	/// Limits the auto-discard-soon badge refresh to one call. It is cleared again when a client is
	/// placed, a cooldown ends or a client is declined.
	/// </summary>
	private bool canShowTimerBadge;


	public void Awake()
	{
		globalTimer = 0;
		canShowTimerBadge = false;
	}

	public void Update()
	{
		globalTimer += Time.deltaTime;
	}

	public void AddBedsToController(HospitalBed bed, HospitalRoom room)
	{
		// Any running tick coroutine is stopped here and a new one is started at the end, so each
		// call leaves exactly one running.
		if (updateCorountine != null)
		{
			Timing.KillCoroutine(updateCorountine);
			updateCorountine = null;
		}

		if (Beds == null)
		{
			Beds = new List<HospitalBed>();
		}

		if (room != null)
		{
			// The search uses the bed's own room. The room argument only decides whether any
			// change is made at all.
			int indexOf = GetTheSameOrFreeHospitalBedsValuesPositionInArray(bed.room);

			// There is no entry for this room and no entry without a bed object, so the bed is
			// appended, skipping duplicates and beds that have no object.
			if (indexOf == -1)
			{
				if (!Beds.Contains(bed) && bed.bed != null)
				{
					Beds.Add(bed);
				}
			}
			else
			{
				// The entry for the same room, or one whose bed object is gone, takes over the new
				// bed object in place. The HospitalBed that was passed in is not stored.
				Beds[indexOf].bed = bed.bed;
			}
		}

		// Purges entries whose bed object is null, which shifts the indices of the entries after
		// them.
		UpdateBedController();

		if (updateCorountine == null)
		{
			updateCorountine = Timing.RunCoroutine(CheckBedIndicatorsCoroutine());
		}
	}

	private void UpdateBedController()
	{
		// Iterates over a copy because removing from a List inside a foreach over that same list
		// would throw.
		var bedArray = Beds.ToArray();
		foreach (var bed in bedArray)
		{
			if (bed.bed == null)
			{
				Beds.Remove(bed);
			}
		}
	}

	private int
		GetTheSameOrFreeHospitalBedsValuesPositionInArray(HospitalRoom room =
			null)
	{
		// Starts at -1 so that the first entry gives 0. Example: with beds for rooms R1 and R2 and
		// room R2 passed in, the loop gives 0 and then 1, and returns 1. A null room matches only
		// entries without a bed object.
		int idx = -1;
		if (Beds == null || Beds.Count == 0)
		{
			return idx;
		}

		HospitalBed[] bedArray = Beds.ToArray();
		foreach (HospitalBed bed in bedArray)
		{
			idx++;
			if (bed.bed == null || bed.room != null && bed.room == room)
			{
				return idx;
			}
		}

		return -1;
	}

	// Updates the bed states once per second
	private IEnumerator<float> CheckBedIndicatorsCoroutine()
	{
		while (true)
		{
			UpdateBedsState();
			yield return Timing.WaitForSeconds(1f);
		}
	}

	public void UpdateBedsState()
	{
		if (Beds != null && Beds.Count > 0)
		{
			foreach (HospitalBed bed in Beds)
			{
				bool catched = false;
				try
				{
					if (bed != null)
					{
						// The spawn branches run only when the room can take a patient. Otherwise
						// only the occupied-bed countdown below can act.
						if (bed.room.CanSpawnpatientInRoom())
						{
							if (bed.BedState == HospitalBed.BedStatus.WaitForPatient)
							{
								if (bed.patient == null)
								{
									// A room that still holds collectables gets no new client.
									if (bed.room.collectables == null ||
									    bed.room.collectables != null && bed.room.collectables.Count == 0)
									{
										// Captured into a local for the callback, which may run
										// later, when the boat finishes driving in.
										var bedRef = bed;
										HospitalRoomInfo hospitalRoomInfo = (HospitalRoomInfo)bedRef.room.GetRoomInfo();
										if (TutorialConditions_MBF.IsFulfilled(new CanSpawnBoatTutorialCondition()))
										{
											BoatsController.BoatType boatType = hospitalRoomInfo.boatType;
											// Called on every tick while the bed waits. The boats
											// controller starts a drive-in only when that boat is
											// free, so repeated calls during a drive-in do
											// nothing, and the callback places the patient once
											// the drive-in ends.
											ReferenceHolder.Get().boatsController.SpawnClientByBoat(boatType,
												() =>
												{
													IHospitalPatient hospitalPatient = bedRef.room.GetPatient(boatType);
													if (hospitalPatient != null)
													{
														bedRef.patient = hospitalPatient as IDiagnosePatient;
														hospitalPatient.GoToRoom(bedRef.room);
														IHospitalPatient bedhospitalPatient =
															bedRef.patient.GetAI().GetComponent<IHospitalPatient>();
														bedRef.room.SetPersonToBed(bedhospitalPatient);
														canShowTimerBadge = false;
													}
												});
										}
									}
								}
							}
							else if (bed.BedState == HospitalBed.BedStatus.WaitForPatientSpawn)
							{
								// Each call subtracts one, so at one call per second the value
								// counts seconds, and SetPatientInBed's direct call also counts as
								// a tick. Example: a cooldown of 3 reaches 0 on the third tick,
								// and the bed then starts waiting.
								bed.bedTimeLeftTillNextSpawn--;
								if (bed.bedTimeLeftTillNextSpawn <= 0f)
								{
									bed.bedTimeLeftTillNextSpawn = 0;
									bed.BedState = HospitalBed.BedStatus.WaitForPatient;
									canShowTimerBadge = false;
								}
							}
						}
						else if (bed.BedState == HospitalBed.BedStatus.OccupiedBed && bed.patient != null &&
						         !Hospital.VisitingController.Instance.IsVisiting)
						{
							// count down the auto discard time of the client in the bed
							HospitalCharacterInfo hospitalCharacterInfo = bed.patient.GetHospitalCharacterInfo();
							// The time counts down only while it is positive. The badge refresh
							// fires once until canShowTimerBadge is cleared.
							if (hospitalCharacterInfo.AutoDiscardTimeLeft > 0)
							{
								bed.patient.EmulateAutoDiscardTime(1);
								if (hospitalCharacterInfo.CanShowAutoDiscardSoonBadge() && !canShowTimerBadge)
								{
									BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
									canShowTimerBadge = true;
								}
                            }




                            bool removeClientByTimer;
                            bool rewardAvailable;
                            ReferenceHolder.Get().clientController.CheckRewardsAvailable(hospitalCharacterInfo, out removeClientByTimer, out rewardAvailable);
                            // Discard handling needs the time to have run out and the client
                            // controller not to report removal by timer. Tutorial relax clients
                            // are skipped below and never discarded here.
                            if (!removeClientByTimer && hospitalCharacterInfo.AutoDiscardTimeLeft <= 0)
                            {
	                            // Take last reward before discard if not taked yet
	                            if (ReferenceHolder.Get().clientController.HasUncollectedLastReward(hospitalCharacterInfo))
	                            {
		                            // A last reward that is still pending keeps the client in the
		                            // bed: the card is flagged unseen and badges are refreshed.
		                            // This runs again on every tick while the reward stays
		                            // uncollected.
		                            hospitalCharacterInfo.WasPatientCardSeenAfterBeautyPackChange = false;
		                            BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
                                }
                                else if (!hospitalCharacterInfo.IsTutorialRelaxClient())
                                {
                                    // new workflow for client discard with collect enhancements and summon client notes to room
                                    IHospitalPatient realPatient = bed.patient.GetAI().GetComponent<IHospitalPatient>();
                                    if (realPatient != null)
                                    {
                                        HospitalRoom patientRoom = realPatient.GetRoom();
                                        if (patientRoom != null)
                                        {
                                            // recovery or take enahncements from current stage
                                            BeautyPackElement currentTakedPackElement = hospitalCharacterInfo.BeautyPack.GetFirstNotCompletedBeautyPackElement();
                                            // Only a pack element past the queue has had
                                            // enhancements taken. Those flagged for the shelf are
                                            // added back to the resources.
                                            if (currentTakedPackElement != null && currentTakedPackElement.diagnoseStage != DiagnoseStage.InQueue)
                                            {
                                                // recovery taked enahncements if they set as Addeshelf
                                                for (int i = 0; i < currentTakedPackElement.requiredEnhancements.Count; i++)
                                                {
	                                                if (currentTakedPackElement.requiredEnhancements[i].IsEnhancementAddToShelf)
	                                                {
		                                                GameState.Get().AddResource(currentTakedPackElement.requiredEnhancements[i].Med.GetMedicineRef(), currentTakedPackElement.requiredEnhancements[i].Amount, true, EconomySource.Magazine);
	                                                }
		                                            
                                                }
                                            }

                                            // create client notes on desk
                                            patientRoom.SpawnClientCollectable(realPatient, CollectableData.CollectableType.ClientNotes);
                                        }
                                    }

                                    // decline
                                    ReferenceHolder.Get().clientController.DeclineClient(hospitalCharacterInfo, !removeClientByTimer, true, true);

                                    // The decline just above passes true as its second argument,
                                    // because removeClientByTimer is false in this branch. The
                                    // card is refreshed after the decline.
                                    ReferenceHolder.Get().clientController.InvokeClientCardRefresh(hospitalCharacterInfo);
                                    // Clearing the patient leaves the bed occupied with no
                                    // patient, so neither branch of this method acts on it again.
                                    bed.patient = null;
                                    canShowTimerBadge = false;
                                }
                            }
                        }
					}
				}
				catch (Exception)
				{
					// An exception for one bed is swallowed, and the loop moves on to the next
					// bed.
					catched = true;
				}

				if (catched)
				{
					continue;
				}
			}
		}
	}

	/// <summary>
	/// Stops ticking and empties the list. AddBedsToController starts both again.
	/// </summary>
	public void ClearAllBedController()
	{
		if (updateCorountine != null)
		{
			Timing.KillCoroutine(updateCorountine);
			updateCorountine = null;
		}

		if (Beds != null && Beds.Count > 0)
		{
			Beds.Clear();
		}
	}

	public void KillBedControllerCorountine()
	{
		if (updateCorountine != null)
		{
			Timing.KillCoroutine(updateCorountine);
			updateCorountine = null;
		}
	}

	/// <summary>
	/// Marks the room's first bed as occupied with no cooldown, then runs a full tick at once,
	/// which also advances every other bed's countdown by one.
	/// </summary>
	public void SetPatientInBed(HospitalRoom room, IDiagnosePatient patient)
	{
		foreach (HospitalBed bed in Beds)
		{
			if (bed.room == room)
			{
				bed.patient = patient;
				bed.bedTimeLeftTillNextSpawn = 0;
				bed.BedState = HospitalBed.BedStatus.OccupiedBed;
				UpdateBedsState();
				return;
			}
		}
	}

	/// <summary>
	/// True only when a bed of the room holds a patient other than the given one. The same patient,
	/// an empty bed or an unknown room give false.
	/// </summary>
	public bool isPatientInBed(HospitalRoom room, IHospitalPatient patient)
	{
		foreach (HospitalBed bed in Beds)
		{
			if (bed.room == room)
			{
				if (bed.patient != null && bed.patient != patient)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Called when a patient finishes. Once the tutorial condition holds, the cooldown comes from
	/// the completed-client timing for the room tag and the player's level, and otherwise it is 0.
	/// The bed then waits until that cooldown has ticked out.
	/// </summary>
	public void FreePatientFromBed(HospitalRoom room, int spotID)
	{
		foreach (HospitalBed bed in Beds)
		{
			if (bed.room == room)
			{
				if (bed.patient != null)
				{
					bed.bedTimeTillNextSpawn = TutorialConditions_MBF.IsFulfilled(new CooldownAfterPremiumClientEnabledTutorialCondition()) ? AlgorithmHolder.GetWaitForClientTimeSpawnWhenCompleted(room.GetRoomInfo().Tag, GameState.Get().actualLevel) : 0;
					bed.bedTimeLeftTillNextSpawn = bed.bedTimeTillNextSpawn;
				}

				// The state is set even when there is no patient, and in that case the remaining
				// time is left unchanged.
				bed.BedState = HospitalBed.BedStatus.WaitForPatientSpawn;
				SetIndicator(bed);

				// Reported before the patient reference is cleared below, because the report reads
				// it.
				if (bed.patient != null)
				{
					AnalyticsController.instance.ReportPremiumHutCompleted(bed.patient.GetHospitalCharacterInfo(),
						room.Tag);
				}

				bed.patient = null;
				return;
			}
		}
	}

	/// <summary>
	/// Follows the same flow as FreePatientFromBed but for a client who timed out. It uses the
	/// discarded-client timing and reports a timeout.
	/// </summary>
	public void DischargePatientFromBed(HospitalRoom room, int spotID)
	{
		foreach (HospitalBed bed in Beds)
		{
			if (bed.room == room)
			{
				// The cooldown is reset only when the patient also has character info.
				if (bed.patient != null && bed.patient.GetHospitalCharacterInfo() != null)
				{
					bed.bedTimeTillNextSpawn = TutorialConditions_MBF.IsFulfilled(new CooldownAfterPremiumClientEnabledTutorialCondition()) ? AlgorithmHolder.GetWaitForClientTimeSpawnWhenDiscarded(room.GetRoomInfo().Tag, GameState.Get().actualLevel) : 0;
					bed.bedTimeLeftTillNextSpawn = bed.bedTimeTillNextSpawn;
				}

				bed.BedState = HospitalBed.BedStatus.WaitForPatientSpawn;
				SetIndicator(bed);

				if (bed.patient != null)
				{
					IHospitalPatient hospitalPatient = bed.patient.GetAI().GetComponent<IHospitalPatient>();
					if (hospitalPatient != null)
					{
						AnalyticsController.instance.ReportPremiumHutTimeOut(hospitalPatient, room.Tag);
					}
				}

				bed.patient = null;
				return;
			}
		}
	}

	/// <summary>
	/// Puts the patient back as occupied without touching the cooldown and without running a tick.
	/// </summary>
	public void UnCoverBed(HospitalRoom room, int spotID, IDiagnosePatient patient)
	{
		foreach (HospitalBed bed in Beds)
		{
			if (bed.room == room)
			{
				bed.patient = patient;
				bed.BedState = HospitalBed.BedStatus.OccupiedBed;
				SetIndicator(bed);
				return;
			}
		}
	}

	public void SetIndicator(HospitalBed bed)
	{
		switch (bed.BedState)
		{
			case HospitalBed.BedStatus.OccupiedBed:
				{
					if (bed.patient != null && bed.patient.GetHospitalCharacterInfo() != null)
					{
						var patient = bed.patient.GetHospitalCharacterInfo();
						HelpStatus helpStatus = GetHelpStatusForPatient(patient);

                        if (HospitalAreasMapController.Map.VisitingMode)
						{
							if (ReferenceHolder.Get()
							    .treatmentRoomHelpProviderController.CheckIsPatientHelpRequested(patient.ID) == true)
							{
								if (ReferenceHolder.Get()
								    .treatmentRoomHelpProviderController.CheckIsPatientFullfiled(patient.ID))
								{
									helpStatus = HelpStatus.HelpRequestFulfilled;
								}
								else
								{
									helpStatus = HelpStatus.HelpRequested;
								}
							}
						}
					}
				}

				break;
		}
	}

	/// <summary>
	/// Any index outside the list gives CouldNotResolve as an int. A valid index gives the bed
	/// state's enum value.
	/// </summary>
	public int GetBedStatusForID(int id)
	{
		if (Beds == null || id >= Beds.Count || id < 0 || Beds.Count == 0)
		{
			return (int)HospitalBed.BedStatus.CouldNotResolve;
		}

		return (int)Beds[id].BedState;
	}

	public HospitalBed GetBedSForID(int id)
	{
		if (Beds == null || id >= Beds.Count || id < 0 || Beds.Count == 0)
		{
			return null;
		}

		return Beds[id];
	}

	private HelpStatus GetHelpStatusForPatient(HospitalCharacterInfo bedPatient)
	{
		if (bedPatient != null)
		{
            if (HospitalAreasMapController.Map.VisitingMode)
			{
				if (ReferenceHolder.Get()
				    .treatmentRoomHelpProviderController.CheckIsPatientHelpRequested(bedPatient.ID) == true)
				{
					if (ReferenceHolder.Get()
                        .treatmentRoomHelpProviderController.CheckIsPatientFullfiled(bedPatient.ID))
					{
						return HelpStatus.HelpRequestFulfilled;
					}
					else
					{
						return HelpStatus.HelpRequested;
					}
				}
			}
			else
			{
				if (ReferenceHolder.Get().treatmentRoomHelpController.IsHelpRequestForPatient(bedPatient))
				{
					return HelpStatus.HelpRequested;
				}
			}
		}

		return HelpStatus.None;
	}

	/// <summary>
	/// Picks the bed of the room nearest to pointClick, measured to the bed object's local
	/// position, and a null room accepts every bed. With withHelpRequest, only beds whose patient
	/// has a help request count. The strict comparison keeps the earliest bed when two are equally
	/// near. If no bed qualifies, id is 0 and null is returned, so callers must check the returned
	/// bed rather than the id.
	/// </summary>
	public HospitalBed GetClosestBed(HospitalRoom room, Vector3 pointClick, out int id, bool withHelpRequest = false)
	{
		float nearestDistance = Mathf.Infinity;
		HospitalBed neares = null;
		int idx = 0, neares_id = 0;
		foreach (HospitalBed bed in Beds)
		{
			if (!withHelpRequest)
			{
				float dist = Vector3.Distance(pointClick, bed.bed.transform.localPosition);
				if (dist < nearestDistance)
				{
					if (bed.room == room || room == null)
					{
						nearestDistance = dist;
						neares = bed;
						neares_id = idx;
						Debug.LogWarning("neares_id = " + neares_id);
					}
				}
			}
			else
			{
				float dist = Vector3.Distance(pointClick, bed.bed.transform.localPosition);
				if (dist < nearestDistance)
				{
					if (bed.room == room || room == null)
					{
						if (bed.patient != null)
						{
							var patient = bed.patient.GetHospitalCharacterInfo();
							if (ReferenceHolder.Get().treatmentRoomHelpProviderController.CheckIsPatientHelpRequested(
								patient.ID) == true)
							{
								nearestDistance = dist;
								neares = bed;
								neares_id = idx;
								Debug.LogWarning("neares_id = " + neares_id);
							}
						}
					}
				}
			}

			idx++;
		}

		id = neares_id;
		Debug.LogWarning("neares_id = " + neares_id);
		return neares;
	}

	/// <summary>
	/// The remaining cooldown is cut to whole seconds by the int cast. Out-of-range indices and
	/// null entries give 0.
	/// </summary>
	public int GetWaitTimerForBed(int id)
	{
		if (Beds == null || id >= Beds.Count || id < 0)
		{
			return 0;
		}

		if (Beds[id] == null)
		{
			return 0;
		}

		return (int)Beds[id].bedTimeLeftTillNextSpawn;
	}

	/// <summary>
	/// Returns the first bed of the room, whether or not it holds a patient.
	/// </summary>
	public HospitalBed GetBedWithIDFromRoom(HospitalRoom room)
	{
		if (Beds != null && Beds.Count > 0)
		{
			for (int i = 0; i < Beds.Count; i++)
			{
				if (Beds[i].room == room)
				{
					return Beds[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns -1 for a null or empty list. When no bed matches, the loop leaves the index at
	/// Beds.Count, for example 3 with three beds.
	/// </summary>
	public int GetBedIdFromRoom(HospitalRoom room)
	{
		int lastID = -1;
		if (Beds != null && Beds.Count > 0)
		{
			lastID = 0;
			for (; lastID < Beds.Count; lastID++)
			{
				if (Beds[lastID].room == room)
				{
					return lastID;
				}
			}
		}

		return lastID;
	}

	/// <summary>
	/// Ends a cooldown at once by moving the bed to waiting, so the next tick requests a client.
	/// When requested, the message is shown even if the bed was not cooling down. Returns true only
	/// when a cooldown was skipped.
	/// </summary>
	public bool SpeedBedWaitingForID(int id, bool hasShowMessage = false)
	{
		if (Beds == null || id >= Beds.Count)
		{
			return false;
		}

		if (hasShowMessage)
		{
			ShowClientOnWayMessage();
		}

		if (Beds[id].BedState == HospitalBed.BedStatus.WaitForPatientSpawn)
		{
			Beds[id].bedTimeLeftTillNextSpawn = 0;
			Beds[id].BedState = HospitalBed.BedStatus.WaitForPatient;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns 0, not the bed's index, when a bed of this room has a patient, and -1 otherwise.
	/// </summary>
	public int GetFreeBedIDWithPatientFromRoom(HospitalRoom room)
	{
		if (Beds != null && Beds.Count > 0)
		{
			for (int i = 0; i < Beds.Count; i++)
			{
				if (Beds[i].room == room)
				{
					if (Beds[i].patient != null)
					{
						return 0;
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Matches the patient's character info by reference. A null patient is logged and gives -1.
	/// </summary>
	public int GetBedIdForPatient(HospitalCharacterInfo patient)
	{
		if (patient == null)
		{
			Debug.Log("patient null;");
		}

		if (Beds != null && Beds.Count > 0)
		{
			for (int i = 0; i < Beds.Count; i++)
			{
				if (patient != null)
				{
					if (Beds[i].patient != null)
					{
						if (Beds[i].patient.GetHospitalCharacterInfo() == patient)
						{
							return i;
						}
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the first patient found on a bed of the room, or null.
	/// </summary>
	public IDiagnosePatient GetPatientFromRoom(HospitalRoom room)
	{
		if (Beds != null && Beds.Count > 0)
		{
			for (int i = 0; i < Beds.Count; i++)
			{
				if (Beds[i].room == room)
				{
					if (Beds[i].patient != null)
					{
						return Beds[i].patient;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Waits half a second on a Unity coroutine of this component, not the Timing one, so
	/// ClearAllBedController does not stop it.
	/// </summary>
	public void ShowClientOnWayMessage()
	{
		StartCoroutine(ShowMessageDelay(0.5f));
	}

	private IEnumerator ShowMessageDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		MessageController.instance.ShowMessage(MessageController.MessageData.MessageType.ClientOnWay);
	}
}

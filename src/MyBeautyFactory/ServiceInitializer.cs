/*
 * Drives the service popup for one diagnostic room. Initialize gathers facility, customer and
 * staff data into a ServiceScreenData and hands it to the screen controller. When a patient is
 * present, it also starts a once-per-second coroutine that refreshes the progress bar and the
 * speed-up button. When that countdown ends, the popup rebuilds itself with no patient. Exit
 * closes the popup and removes the map-touch and panel-show hooks that Initialize installed. The
 * next/previous buttons cycle through built rooms by calling Initialize again, and the room,
 * patient and characterTag fields hold the state that later callbacks read.
 */
using System;
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using IsoEngine;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class ServiceInitializer : UIInitializer
	{
		[SerializeField]
		private ServiceScreenController ServiceScreen;

		private const string CUSTOMER_INFO_TEXT = "Lorem ipsum dolor sit amet, onsectetur";

		[SerializeField]
		private float zoomTime = 0.2f;

		[SerializeField]
		private float popUpZoom = 6.5f;

		[SerializeField]
		private float camMoveTime = 0.5f;

		/// <summary>
		/// The value -1 is a sentinel meaning no starting zoom is recorded. ZoomIn captures the
		/// camera zoom only while this holds -1, and Exit and ZoomOut put the sentinel back.
		/// </summary>
		private float startingZoom = -1f;

		/// <summary>
		/// Zero means nothing has been saved yet, so ZoomIn stores the camera MinZoom here only
		/// once.
		/// </summary>
		private float prevMinZoom;

		private bool prevZoomEnabled;

		private float minZoom;

		/// <summary>
		/// Null when the room has no customer; the countdown and the progress bar update only while
		/// this is set.
		/// </summary>
		private IDiagnosePatient patient;

		private IEnumerator<float> countCoroutine;

		private DiagnosticRoom room;

		public Hospital.Story.StoryCharacter.StoryCharacterTag characterTag;

		private bool isSpeedUpForFree = false;

		/// <summary>
		/// Guards Exit so that repeated close requests, from the zoom gesture, a map touch or
		/// another panel opening, tear the popup down only once.
		/// </summary>
		private bool isOpen = false;

		/// <summary>
		/// Detaches Exit from the camera zoom gesture. Exit itself leaves that handler attached and
		/// relies on isOpen to ignore gestures while the popup is closed.
		/// </summary>
		private void OnDisable()
		{
			ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= Exit;
		}

		public void Initialize(IDiagnosePatient patient, DiagnosticRoom room, bool refreshSmallTalk = true)
		{
			// A map touch while the popup is open closes it; Exit restores the default touch
			// action.
			HospitalAreasMapController.Map.ChangeOnTouchType(delegate
			{
				Exit();
			});
			// Removing before adding keeps a single subscription when Initialize runs again for
			// another room or after the countdown ends.
			ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= Exit;
			ReferenceHolder.Get().engine.MainCamera.OnZoomGesture += Exit;
			SubscribeClose();
			// The old countdown reads the patient and room fields, so it must stop before they are
			// replaced; otherwise it would drive the bar with the new room's data.
			KillCountCoroutine();
			this.patient = patient;
			this.room = room;
			// Reads the patient field, so it must come after that field is assigned.
			SetUpPatientData();
			GrayFade.SetFadeGradientRange(500f);
			ShopRoomInfo roomInfo = room.GetRoomInfo();
			FacilityNamePanelData facilityNamePanelData = new FacilityNamePanelData
			{
				facilityNameTerm = roomInfo.ShopTitle,
				facilityIconSprite = ((DiagnosticRoomInfo)roomInfo).roomGfxSymbolForQuests,
				onNextButton = GetOpenNextServiceRoomAction(),
				onPreviousButton = GetOpenPrevServiceRoomAction()
			};
			// characterTag must be set before GetStaffData runs inside the initializer below; for
			// any other room info type it keeps its previous value.
			if (roomInfo is DiagnosticRoomInfo)
			{
				characterTag = ((DiagnosticRoomInfo)roomInfo).StoryCharacter;
			}
			// With no patient, the empty-customer strategy shows queue capacity and fill, and
			// offers to enlarge the queue or pick a waiting patient.
			CustomerServicePanelData customerData = ((patient != null) ? GetCustomerData() : new CustomerServicePanelData
			{
				viewStrategy = new NoCustomerServicePanelViewStrategy(),
				queueSize = HospitalDataHolder.Instance.GetQueueSize(room.RoomType),
				inQueueAmount = HospitalDataHolder.Instance.ReturnDiseaseQueue(room.RoomType).Count,
				enlargeClick = delegate
				{
					room.EnlargeQueue();
					Exit();
				},
				onAddCustomerClick = delegate
				{
					ShowClientCard();
				}
			});
			ServiceScreenData serviceScreenData = new ServiceScreenData
			{
				onButtonClose = delegate
				{
					Exit();
				},
				onBackgroundButton = delegate
				{
					Exit();
				},
				facilityNamePanelData = facilityNamePanelData,
				customerServicePanelData = customerData,
				staffServicePanelData = GetStaffData(),
				worldPosition = room.GetActualGameObject().transform.position + new Vector3(room.HalfSize.x, 0f, room.HalfSize.y)
			};
			ServiceScreen.Initialize(serviceScreenData);
			isOpen = true;
			// Only a present patient gets a countdown. The first bar update passes onInit, so only
			// that call uses reverse fill mode.
			if (patient != null)
			{
				StartCountcoroutine();
				SetProgressBar(true);
			}
		}

		/// <summary>
		/// A free speed-up comes from the beauty pack chosen by the relax room's randomized counter
		/// minus one, keyed by the room tag. A patient with no room, or no patient at all, means a
		/// paid speed-up.
		/// </summary>
		private void SetUpPatientData()
		{
			if (patient != null)
			{
				if (patient.GetAI().GetComponent<IHospitalPatient>().GetRoom() != null)
				{
					string tag = patient.GetAI().GetComponent<IHospitalPatient>().GetRoom().Tag;
					int relaxRoomRandomizedCounter = GameState.Get().GetRelaxRoomRandomizedCounter(tag);
					BeautyPackDataInfo beautyPack = TutorialController_MBF.Instance.Database.GetBeautyPack(relaxRoomRandomizedCounter - 1, tag);
					isSpeedUpForFree = beautyPack != null && beautyPack.IsSpeedUpServiceForFree;
				}
				else
				{
					Debug.LogError("Temporary speedUpForFree disabled");
					isSpeedUpForFree = false;
				}
			}
			else
			{
				isSpeedUpForFree = false;
			}
		}

		private void KillCountCoroutine()
		{
			if (countCoroutine != null)
			{
				Timing.KillCoroutine(countCoroutine);
				countCoroutine = null;
			}
		}

		private void StartCountcoroutine()
		{
			KillCountCoroutine();
			countCoroutine = Timing.RunCoroutine(CountRemainingTime(), Segment.Update);
		}

		private CustomerServicePanelData GetCustomerData()
		{
			HospitalCharacterInfo hospitalCharacterInfo = patient.GetHospitalCharacterInfo();
			GameObject customerAvatarPrefab;
			// A Sex value of 0 selects the female avatar prefab; any other value selects the male
			// one.
			if (patient.GetHospitalCharacterInfo().Sex == 0)
			{
				customerAvatarPrefab = ResourcesHolder.Get().FemaleCustomerAvatar;
			}
			else
			{
				customerAvatarPrefab = ResourcesHolder.Get().MaleCustomerAvatar;
			}
			CustomerAvatarData customerAvatarData = patient.GetHospitalCharacterInfo().GetCustomerAvatarData();
			// Premium when the patient has more than one beauty pack element ID; two IDs give
			// true, one gives false.
			customerAvatarData.isPremium = hospitalCharacterInfo.GetAllBeautyPackElementIDs().Count > 1;
			customerAvatarData.isGrayScale = false;
			// Copies the field so the enlarge callback still targets this room after a later
			// Initialize reassigns room.
			DiagnosticRoom currentRoom = room;
			return new CustomerServicePanelData
			{
				viewStrategy = new PresentCustomerServicePanelViewStrategy(),
				customerAvatarPrefab = customerAvatarPrefab,
				customerAvatarData = customerAvatarData,
				customerName = string.Format("{0} {1}", ScriptLocalization.Get($"{"PATIENT_NAME/"}{patient.GetHospitalCharacterInfo().Name}"), ScriptLocalization.Get($"{"PATIENT_SURNAME/"}{patient.GetHospitalCharacterInfo().Surname}")),
				queueSize = HospitalDataHolder.Instance.GetQueueSize(room.RoomType),
				inQueueAmount = HospitalDataHolder.Instance.ReturnDiseaseQueue(room.RoomType).Count,
				enlargeClick = delegate
				{
					currentRoom.EnlargeQueue();
					Exit();
				},
				enlargeQueueButtonVisible = false
			};
		}

		/// <summary>
		/// The staff button opens the story popup at the index of the sorted chapter list whose
		/// first chapter belongs to characterTag. It does nothing if no list matches.
		/// </summary>
		private StaffServicePanelData GetStaffData()
		{
			Hospital.Story.StoryCharacter storyCharacter = ReferenceHolder.Get().storyController.GetStoryCharacter(characterTag);
			StoryCharacterInfo storyCharacterInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(characterTag);
			return new StaffServicePanelData
			{
				avatarPrefab = storyCharacterInfo.AvatarPrab,
				onStaffButton = delegate
				{
					List<LinkedList<Hospital.Story.StoryChapter>> sortedChapters = ReferenceHolder.Get().storyController.GetSortedChapters();
					if (sortedChapters != null && sortedChapters.Count > 0)
					{
						for (int i = 0; i < sortedChapters.Count; i++)
						{
							if (sortedChapters[i].First.Value.ChapterCharacterTag == characterTag)
							{
								// Exit runs before the story popup is shown; showing it also fires
								// CloseOnShowOtherPopup, which the isOpen guard then turns into a
								// no-op.
								Exit();
								UIManager.onShowPanel(UiPanel.StoryPopup);
								StoryPopupInitializer component = UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();
								component.InitializeUI(i);
								break;
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// Opens the client card for the patient's bed unless that bed's status is 3, in which case
		/// message 18 is shown instead.
		/// </summary>
		private void OpenClientCard(HospitalCharacterInfo patient)
		{
			int bedIdForPatient = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(patient);
			if (HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(bedIdForPatient) != 3)
			{
				ClientCardV3Initializer component = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
				component.InitializeUI(patient, bedIdForPatient, room.RoomType);
				UIManager.onShowPanel(UiPanel.ClientCardNew);
			}
			else
			{
				MessageController.instance.ShowMessage(18);
			}
		}

		/// <summary>
		/// Picks a patient who needs diagnosis for this room type and has not completed it. One
		/// already queued for this room wins at once; otherwise the first such patient found is
		/// used. With none, it shows a localized, uppercased message naming the room.
		/// </summary>
		private void ShowClientCard()
		{
			List<HospitalCharacterInfo> list = new List<HospitalCharacterInfo>();
			HospitalCharacterInfo hospitalCharacterInfo = null;
			GetAllPatients(list);
			foreach (HospitalCharacterInfo item in list)
			{
				if (item.IsRequireDiagnosisForType(room.RoomType) && !item.IsCompleteDiagnosisForType(room.RoomType))
				{
					if (item.GetCurrentDiagRoomQueueForPatient() == room.RoomType)
					{
						Exit();
						OpenClientCard(item);
						return;
					}
					if (hospitalCharacterInfo == null)
					{
						hospitalCharacterInfo = item;
					}
				}
			}
			if (hospitalCharacterInfo != null)
			{
				// If the card opens, showing it triggers CloseOnShowOtherPopup first, so this Exit
				// adds nothing. If message 18 appears instead, this Exit is what closes the popup.
				OpenClientCard(hospitalCharacterInfo);
				Exit();
				return;
			}
			string text = ScriptLocalization.Get(ResourcesHolder.Get().LocHolder.OnPatientForTratment);
			text = string.Format(text, ScriptLocalization.Get(room.GetRoomInfo().name)).ToUpper();
			MessageController.instance.ShowMessage(text);
		}

		/// <summary>
		/// Appends, without clearing the list, the character info of each bed that holds a patient
		/// in the OccupiedBed or WaitForDiagnose state.
		/// </summary>
		private void GetAllPatients(List<HospitalCharacterInfo> patientsList)
		{
			HospitalBedSystem hospitalBedSystem = HospitalAreasMapController.Map.hospitalBedSystem;
			for (int i = 0; i < hospitalBedSystem.Beds.Count; i++)
			{
				if (hospitalBedSystem.Beds[i].patient != null && (hospitalBedSystem.Beds[i].BedState == HospitalBed.BedStatus.OccupiedBed || hospitalBedSystem.Beds[i].BedState == HospitalBed.BedStatus.WaitForDiagnose))
				{
					patientsList.Add(hospitalBedSystem.Beds[i].patient.GetHospitalCharacterInfo());
				}
			}
		}

		/// <summary>
		/// Refreshes the bar each second until the diagnose time reaches the total treat time or
		/// the patient is cleared. It then rebuilds the popup with no patient unless the room is in
		/// its tutorial diagnosis; that rebuild starts no new countdown because the patient is
		/// null.
		/// </summary>
		public IEnumerator<float> CountRemainingTime()
		{
			if (patient != null)
			{
				while (patient != null && patient.GetCurrentDiagnoseTime() < (float)patient.GetHospitalCharacterInfo().GetTotalTreatTime(room))
				{
					SetProgressBar();
					yield return Timing.WaitForSeconds(1f);
				}
			}
			if (!room.CheckIsDiagnoseForTutorial())
			{
				Initialize(null, room);
			}
		}

		/// <summary>
		/// Times are truncated to whole seconds, so 12.7 becomes 12. The speed-up button is rebound
		/// on every call, even with no patient, and shows FREE or the room's speed-up cost.
		/// </summary>
		private void SetProgressBar(bool onInit = false)
		{
			if (patient != null)
			{
				int currentValue = (int)patient.GetCurrentDiagnoseTime();
				int totalValue = (int)patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);
				ProgressBarUI.progressBarType type = ProgressBarUI.progressBarType.time;
				bool reverseFillMode = onInit;
				ServiceScreen.GetCustomerPanel().GetProgressBar().SetBar(currentValue, totalValue, type, 0, reverseFillMode);
			}
			ServiceScreen.GetCustomerPanel().GetSpeedupButton().SetButton(delegate
			{
				room.HealNow(hideCommercialPackPopup: false, isSpeedUpForFree);
				Exit();
			}, isSpeedUpForFree ? ScriptLocalization.Get("FREE") : room.GetSpeedUpDiagnoseCost().ToString());
		}

		public void Exit()
		{
			if (isOpen)
			{
				KillCountCoroutine();
				startingZoom = -1f;
				UIManager.onClosePanel(UiPanel.ServicePopup);
				BadgeNotificationCenter.onBadgeRefreshDemand();
				isOpen = false;
				HospitalAreasMapController.Map.ResetOntouchAction();
				UnsubscribeClose();
			}
		}

		/// <summary>
		/// Zooms to popUpZoom over zoomTime with MinZoom set to minZoom, saving the previous min
		/// zoom and the starting zoom once each, then disables user zoom until ZoomOut runs.
		/// </summary>
		private void ZoomIn()
		{
			if (prevMinZoom == 0f)
			{
				prevMinZoom = ReferenceHolder.Get().engine.MainCamera.MinZoom;
			}
			prevZoomEnabled = (ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true);
			if (startingZoom == -1f)
			{
				startingZoom = ReferenceHolder.Get().engine.MainCamera.GetZoom();
			}
			ReferenceHolder.Get().engine.MainCamera.MinZoom = minZoom;
			ReferenceHolder.Get().engine.MainCamera.SmoothZoom(popUpZoom, zoomTime);
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = false;
		}

		/// <summary>
		/// Smoothly returns to the saved starting zoom; MinZoom and user zoom are restored only
		/// after zoomTime, through DelayZoomOut.
		/// </summary>
		private void ZoomOut()
		{
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = prevZoomEnabled;
			ReferenceHolder.Get().engine.MainCamera.SmoothZoom(startingZoom, zoomTime, zoomIn: false);
			Timing.RunCoroutine(DelayZoomOut(zoomTime, prevMinZoom), Segment.Update);
			startingZoom = -1f;
		}

		/// <summary>
		/// Waits the given delay, then restores the passed min zoom and re-enables user zoom.
		/// </summary>
		public IEnumerator<float> DelayZoomOut(float delay, float prevMinZoom)
		{
			yield return Timing.WaitForSeconds(delay);
			ReferenceHolder.Get().engine.MainCamera.MinZoom = prevMinZoom;
			prevMinZoom = 0f;
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;
		}

		/// <summary>
		/// Wraps forward: with three built rooms and this room at index 2, next gives 3, reduced to
		/// 0. A room missing from the list (index -1) leads to the first entry. With fewer than two
		/// rooms it returns null.
		/// </summary>
		private UnityAction GetOpenNextServiceRoomAction()
		{
			List<DiagnosticRoom> builtDiagRoom = new List<DiagnosticRoom>();
			GetBuiltDiagRooms(builtDiagRoom);
			if (builtDiagRoom.Count < 2)
			{
				return null;
			}
			int index = builtDiagRoom.IndexOf(room);
			index++;
			if (index >= builtDiagRoom.Count)
			{
				index -= builtDiagRoom.Count;
			}
			return delegate
			{
				OpenRoom(builtDiagRoom[index]);
			};
		}

		/// <summary>
		/// Wraps backward: at index 0 of three rooms, previous gives -1, raised to 2.
		/// </summary>
		private UnityAction GetOpenPrevServiceRoomAction()
		{
			List<DiagnosticRoom> builtDiagRoom = new List<DiagnosticRoom>();
			GetBuiltDiagRooms(builtDiagRoom);
			if (builtDiagRoom.Count < 2)
			{
				return null;
			}
			int index = builtDiagRoom.IndexOf(room);
			index--;
			if (index < 0)
			{
				index += builtDiagRoom.Count;
			}
			return delegate
			{
				OpenRoom(builtDiagRoom[index]);
			};
		}

		/// <summary>
		/// Reopens the popup in place for another room, with that room's current patient or with
		/// none.
		/// </summary>
		private void OpenRoom(DiagnosticRoom diagRoom)
		{
			Initialize(diagRoom.currentPatient, diagRoom);
		}

		/// <summary>
		/// Collects rooms from every room-type list, skipping rooms whose RoomType equals the
		/// enum's zero value.
		/// </summary>
		private void GetBuiltDiagRooms(List<DiagnosticRoom> builtDiagRoom)
		{
			foreach (KeyValuePair<DiagRoomType, List<DiagnosticRoom>> diagRoom in HospitalDataHolder.Instance.diagRooms)
			{
				List<DiagnosticRoom> value = diagRoom.Value;
				if (value.Count == 0)
				{
					continue;
				}
				foreach (DiagnosticRoom item in value)
				{
					if (item.RoomType != 0)
					{
						builtDiagRoom.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing while actualLevel is 0 or below. The move case centres the camera on the
		/// room's tile midpoint plus its configured camera offset.
		/// </summary>
		private void CameraMovement(CameraMoveType cameraMove, DiagnosticRoom room = null)
		{
			if (GameState.Get().actualLevel <= 0)
			{
				return;
			}
			switch (cameraMove)
			{
			case CameraMoveType.zoomIn:
				ZoomIn();
				break;
			case CameraMoveType.zoomOut:
				ZoomOut();
				break;
			case CameraMoveType.move:
				ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(new Vector3(room.position.x + room.actualData.tilesX / 2 + (float)room.GetRoomInfo().CameraOffset.x, 0f, room.position.y + room.actualData.tilesY / 2 + (float)room.GetRoomInfo().CameraOffset.y), camMoveTime, forceMove: true, noLongerFollow: false, 7f);
				break;
			}
		}

		/// <summary>
		/// Any panel other than this popup closes it, so opening the client card or the story popup
		/// also runs Exit.
		/// </summary>
		private void CloseOnShowOtherPopup(UiPanel panel)
		{
			if (panel != UiPanel.ServicePopup)
			{
				Exit();
			}
		}

		private void SubscribeClose()
		{
			// Remove-then-add keeps one subscription; because delegates compare equal by target
			// and method, the new delegate matches the stored one.
			UIManager.onShowPanel = (Action<UiPanel>)Delegate.Remove(UIManager.onShowPanel, new Action<UiPanel>(CloseOnShowOtherPopup));
			UIManager.onShowPanel = (Action<UiPanel>)Delegate.Combine(UIManager.onShowPanel, new Action<UiPanel>(CloseOnShowOtherPopup));
		}

		private void UnsubscribeClose()
		{
			UIManager.onShowPanel = (Action<UiPanel>)Delegate.Remove(UIManager.onShowPanel, new Action<UiPanel>(CloseOnShowOtherPopup));
		}
	}
}

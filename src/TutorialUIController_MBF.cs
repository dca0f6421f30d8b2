/*
 * Presents tutorial steps on screen and moves the game along when the player responds.
 * ShowGuidesInformation routes each step by its info type to a full-screen dialogue, an in-game
 * avatar cloud, a newspaper prefab or an infographic. Each is shown from a coroutine after the
 * step's delay; all but the avatar cloud also wait until no lootbox screen is open. Answering or
 * tapping calls SetNextStep, which advances whichever linear or quest tutorial set is currently on
 * that step. The same singleton moves the camera to step targets, places a hand indicator, shows
 * UI arrows and pulses images, reading the last shown step from currentStep.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using I2.Loc;
using MovementEffects;
using ScriptableObjectArchitecture;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialUIController_MBF : MonoBehaviour
{
	/// <summary>
	/// Each member's ToString() is fired as an Animator trigger name on the indicator and passed to
	/// the arrow UI, so renaming a member changes the trigger it fires.
	/// </summary>
	public enum HandAnimType
	{
		point_down,
		swipe_down,
		swipe_right,
		swipe_diagonal,
		idle,
		tap,
		tap_hold,
		swipe_sideways1,
		swipe_sideways2,
		swipe_sideways3
	}

	public delegate void OnInfoShow();

	public static TutorialUIController_MBF Instance => instance;

	private static TutorialUIController_MBF instance = null;

	/// <summary>
	/// One shared hand indicator, created on first use from IndicatorPrefab and re-parented to
	/// whatever it points at; hiding only shrinks its scale to zero, so the same object is reused.
	/// </summary>
	private GameObject Indicator;

	[SerializeField]
	private GameObject IndicatorPrefab;

	[SerializeField]
	public TutorialArrowUI tutorialArrowUI;

	private bool IsIndicatorVisible;

	/// <summary>
	/// Set by ShowGuidesInformation and read later by the camera, indicator and panel-closing code,
	/// so those calls depend on a step having been shown first.
	/// </summary>
	private HospitalTutorialStep currentStep;

	/// <summary>
	/// Handle of the running full-screen popup coroutine; DestroyCharacter kills it and closes its
	/// blocker.
	/// </summary>
	private IEnumerator<float> loadCharacterCoroutine;

	private IEnumerator<float> showInGameCloudCoroutine;

	private IEnumerator<float> showInfographicCoroutine;

	/// <summary>
	/// Uses a Unity coroutine rather than Timing because the routine yields on a ResourceRequest
	/// while loading asynchronously.
	/// </summary>
	private Coroutine showNewspaperCoroutine;

	public bool showingIntroduction;

	[SerializeField]
	private RectTransform mainUICanvas;

	[Header("AnswerButtonDelays")]
	[SerializeField]
	private FloatReference showAnswerButtonsDelay;

	[SerializeField]
	private FloatReference showAnswerButtonsInterval;

	/// <summary>
	/// Instance created from the Resources prefab and registered as the UiPanel.Newspaper panel
	/// until DestroyNewspaper removes it.
	/// </summary>
	private GameObject _currentNewspaper;

	/// <summary>
	/// Only one camera move runs at a time: every targeting method kills this handle before
	/// starting a new move.
	/// </summary>
	private IEnumerator<float> lastCameraCoroutine;

	private List<IEnumerator<float>> blinkImageCoroutine;

	/// <summary>
	/// Maps each pulsing image to its scale before pulsing, so StopBlinking can restore it; it also
	/// stops the same image from being started twice.
	/// </summary>
	private Dictionary<Image, Vector3> blinkTargets;

	private Vector3 ArrowDefaultScale = new Vector3(1.5f, 1.5f, 1.5f);

	/// <summary>
	/// ShowIndictator uses this rotation for patients and ArrowDefaultRotatableRotation otherwise,
	/// so changing either one affects only that case.
	/// </summary>
	private Quaternion ArrowDefaultRotation = Quaternion.Euler(45f, 45f, 0f);

	private Quaternion ArrowDefaultRotatableRotation = Quaternion.Euler(45f, 45f, 0f);

	/// <summary>
	/// Loaded through Resources.LoadAsync, so a GameObject prefab with this name must sit under a
	/// Resources folder.
	/// </summary>
	private readonly string newspaperResourceTag = "Newspaper";

	public event OnInfoShow OnInfoPopupShow;

	/// <summary>
	/// The singleton is assigned in Start, not Awake, so Instance stays null until the first Start
	/// runs; any later copy destroys its own GameObject.
	/// </summary>
	private void Start()
	{
		if (Instance != null && (Object)Instance != (Object)this)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			instance = this;
		}
	}

	/// <summary>
	/// Records the step, then restarts the coroutine for its info type; a step of another type only
	/// closes the active hover, and only when ForceCloseHovers is set.
	/// </summary>
	public void ShowGuidesInformation(HospitalTutorialStep step)
	{
		currentStep = step;
		switch (step.StepInfoType)
		{
		case StepInfoType.FullScreenPopup:
			SetAsyncFullScreenPopup(step);
			break;
		case StepInfoType.InGamePopup:
			StartInGamePopupCoroutine(step);
			break;
		case StepInfoType.Newspaper:
			StartNewspaperCoroutine(step);
			break;
		case StepInfoType.Infographic:
			StartInfographicCoroutine(step);
			break;
		default:
			if (step.ForceCloseHovers)
			{
				UIController.get.CloseActiveHover(false);
			}
			break;
		}
	}

	/// <summary>
	/// Replaces only the speech-bubble text of the dialogue popup and leaves its answer buttons and
	/// avatar as they are.
	/// </summary>
	private void ChangeFullscreenCloud(HospitalTutorialStep step)
	{
		MyBeautyFactory.DialoguePopupController component = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<MyBeautyFactory.DialoguePopupController>();
		component.GetStaffSpeechBubble().SetSpeechBubbleAnimated(GetFullscreenBubbleText(step));
	}

	/// <summary>
	/// Closes the UIBlocker as well, because the coroutine may be killed while its blocker is still
	/// showing.
	/// </summary>
	private void KillInfographicCoroutine()
	{
		if (showInfographicCoroutine != null)
		{
			Timing.KillCoroutine(showInfographicCoroutine);
			showInfographicCoroutine = null;
			UIManager.onClosePanel(UiPanel.UIBlocker);
		}
	}

	private void StartInfographicCoroutine(HospitalTutorialStep step)
	{
		KillInfographicCoroutine();
		showInfographicCoroutine = Timing.RunCoroutine(ShowInfographic(step));
	}

	/// <summary>
	/// Polls every 0.5 s while a lootbox screen is open, then blocks input for the step delay; for
	/// example, StepInfoDelay 2 keeps the blocker up for 2 s before the infographic opens.
	/// </summary>
	private IEnumerator<float> ShowInfographic(HospitalTutorialStep step)
	{
		while (ShouldWait())
		{
			yield return Timing.WaitForSeconds(0.5f);
		}
		UIManager.onShowPanel(UiPanel.UIBlocker);
		yield return Timing.WaitForSeconds(step.StepInfoDelay);
		if (this.OnInfoPopupShow != null)
		{
			this.OnInfoPopupShow();
		}
		UIManager.onClosePanel(UiPanel.UIBlocker);
		MyBeautyFactory.InfographicsScreenInitializer component = UIManager.onGetPanelReference(UiPanel.InfoGraphics).GetComponent<MyBeautyFactory.InfographicsScreenInitializer>();
		// The close callback exits the screen and then advances the tutorial only if this step is
		// still current.
		component.Open(step.infographicType, delegate
		{
			component.Exit();
			SetNextStep(step);
		});
	}

	private void KillNewspaperCoroutine()
	{
		if (showNewspaperCoroutine != null)
		{
			StopCoroutine(showNewspaperCoroutine);
			showNewspaperCoroutine = null;
		}
	}

	private void StartNewspaperCoroutine(HospitalTutorialStep step)
	{
		KillNewspaperCoroutine();
		showNewspaperCoroutine = StartCoroutine(ShowNewspaper(step));
	}

	/// <summary>
	/// The order is step delay, then asynchronous prefab load, then wait for lootbox screens, then
	/// show the blocker. The blocker is left open here and is closed by the show-animation event
	/// handler once the newspaper has appeared.
	/// </summary>
	private IEnumerator ShowNewspaper(HospitalTutorialStep step)
	{
		yield return new WaitForSeconds(step.StepInfoDelay);
		ResourceRequest newspaperResourceRequest = Resources.LoadAsync(newspaperResourceTag, typeof(GameObject));
		yield return newspaperResourceRequest;
		while (ShouldWait())
		{
			yield return new WaitForSeconds(0.5f);
		}
		UIManager.onShowPanel(UiPanel.UIBlocker);
		// Parented under the main UI canvas so it renders as a panel; the asset is cast to
		// GameObject, matching the type requested in the load.
		_currentNewspaper = (Object.Instantiate(newspaperResourceRequest.asset, mainUICanvas) as GameObject);
		MireTra.NewspaperInitializer newspaper = _currentNewspaper.GetComponent<MireTra.NewspaperInitializer>();
		// Registering the instance as the Newspaper panel lets UIManager close it and lets
		// UIComponent_OnClosed recognise that close.
		UIManager.addPanelReference(UiPanel.Newspaper, _currentNewspaper.GetComponent<UIComponent>());
		// Removing the handler before adding it keeps a single subscription even if the newspaper
		// is started again before the event fires.
		NewspaperAnimationNotificationCenter.OnShowedEvent -= NewspaperAnimationNotificationCenter_OnShowedEvent;
		NewspaperAnimationNotificationCenter.OnShowedEvent += NewspaperAnimationNotificationCenter_OnShowedEvent;
		if (this.OnInfoPopupShow != null)
		{
			this.OnInfoPopupShow();
		}
		newspaper.Open(step.newspaperType, delegate
		{
			// The close listener is attached just before Exit, so the instance is destroyed only
			// after its panel reports closed.
			UIComponent.OnClosed -= UIComponent_OnClosed;
			UIComponent.OnClosed += UIComponent_OnClosed;
			newspaper.Exit();
			SetNextStep(step);
		});
	}

	/// <summary>
	/// One-shot handler: it unsubscribes itself, then lifts the blocker raised in ShowNewspaper.
	/// </summary>
	private void NewspaperAnimationNotificationCenter_OnShowedEvent()
	{
		NewspaperAnimationNotificationCenter.OnShowedEvent -= NewspaperAnimationNotificationCenter_OnShowedEvent;
		UIManager.onClosePanel(UiPanel.UIBlocker);
	}

	/// <summary>
	/// Reacts only to the Newspaper panel; closes of other panels leave the subscription in place.
	/// </summary>
	private void UIComponent_OnClosed(UiPanel panel)
	{
		if (panel == UiPanel.Newspaper)
		{
			UIComponent.OnClosed -= UIComponent_OnClosed;
			DestroyNewspaper();
		}
	}

	/// <summary>
	/// The panel reference is removed before the object is destroyed, so UIManager keeps no
	/// reference to a destroyed object. UnloadUnusedAssets then frees assets nothing references any
	/// more.
	/// </summary>
	private void DestroyNewspaper()
	{
		if (_currentNewspaper != null)
		{
			UIManager.removePanelReference(UiPanel.Newspaper);
			Object.Destroy(_currentNewspaper);
			Resources.UnloadUnusedAssets();
			_currentNewspaper = null;
		}
	}

	/// <summary>
	/// Both events are static, so the handlers are removed here to keep them from firing on a
	/// destroyed controller.
	/// </summary>
	private void OnDestroy()
	{
		UIComponent.OnClosed -= UIComponent_OnClosed;
		NewspaperAnimationNotificationCenter.OnShowedEvent -= NewspaperAnimationNotificationCenter_OnShowedEvent;
	}

	/// <summary>
	/// Only stops a pending show; a panel that is already open stays open until HideInGamePopup
	/// closes it.
	/// </summary>
	public void KillInGameCloudCoroutine()
	{
		if (showInGameCloudCoroutine != null)
		{
			Timing.KillCoroutine(showInGameCloudCoroutine);
			showInGameCloudCoroutine = null;
		}
	}

	public void StartInGamePopupCoroutine(HospitalTutorialStep step)
	{
		KillInGameCloudCoroutine();
		showInGameCloudCoroutine = Timing.RunCoroutine(ShowInGamePopup(step));
	}

	/// <summary>
	/// Runs without the lootbox wait. The text key comes from the step tag, for example
	/// name_spa_intro becomes TUTORIAL_V2/NAME_SPA_INTRO. Without NextStepOnAvatarTap, this panel
	/// does not advance the tutorial.
	/// </summary>
	private IEnumerator<float> ShowInGamePopup(HospitalTutorialStep step)
	{
		// A bottom small cloud uses TutorialHudAvatarPanel; every other step uses the side panel
		// at a fixed position.
		UiPanel panel = ((!step.isBottomSmallCloud) ? UiPanel.TutorialHudAvatarSidePanel : UiPanel.TutorialHudAvatarPanel);
		yield return Timing.WaitForSeconds(step.StepInfoDelay);
		if (this.OnInfoPopupShow != null)
		{
			this.OnInfoPopupShow();
		}
		StoryCharacterInfo storyCharInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(step.UiCharacter);
		MyBeautyFactory.TutorialHudAvatarPanelController component = UIManager.onGetPanelReference(panel).GetComponent<MyBeautyFactory.TutorialHudAvatarPanelController>();
		MyBeautyFactory.TutorialHudAvatarPanelData tutorialHudAvatarPanelData = new MyBeautyFactory.TutorialHudAvatarPanelData
		{
			viewStrategy = new MyBeautyFactory.TutorialHudAvatarPanelViewStrategy(),
			tutorialAvatarPrefab = ((storyCharInfo == null) ? null : storyCharInfo.AvatarPrab),
			onAvatarClicked = null,
			textTerm = $"TUTORIAL_V2/{step.StepTag.ToString().ToUpper()}"
		};
		if (step.isBottomSmallCloud)
		{
			// A y of 0 counts as unset and becomes 0.1389; x is used as given, so an x of 0 stays
			// 0.
			tutorialHudAvatarPanelData.positionY = ((step.InGameCloudPos.y == 0f) ? 0.1389f : step.InGameCloudPos.y);
			tutorialHudAvatarPanelData.positionX = step.InGameCloudPos.x;
		}
		else
		{
			tutorialHudAvatarPanelData.positionX = 0.9f;
			tutorialHudAvatarPanelData.positionY = 0.58f;
		}
		if (step.NextStepOnAvatarTap)
		{
			tutorialHudAvatarPanelData.tapToContinue = true;
			// The half-second tap delay keeps an early tap from skipping the step before the cloud
			// is shown.
			tutorialHudAvatarPanelData.tapToContinueDelay = 0.5f;
			tutorialHudAvatarPanelData.onScreenClicked = delegate
			{
				SetNextStep(step);
			};
		}
		component.Initialize(tutorialHudAvatarPanelData);
		UIManager.onShowPanel(panel);
	}

	public void HideInGamePopup()
	{
		UIManager.onClosePanel(UiPanel.TutorialHudAvatarPanel);
		UIManager.onClosePanel(UiPanel.TutorialHudAvatarSidePanel);
	}

	/// <summary>
	/// Any earlier full-screen coroutine is killed first, and its blocker closed, so two popups
	/// never fill the same dialogue.
	/// </summary>
	private void SetAsyncFullScreenPopup(HospitalTutorialStep step)
	{
		DestroyCharacter();
		loadCharacterCoroutine = Timing.RunCoroutine(showFullScreenPopup(step));
	}

	/// <summary>
	/// Returns true while either the box-opening popup or the lootbox summary is active; callers
	/// re-check every 0.5 s. Both lookups are used directly, so both panels must be registered when
	/// this runs.
	/// </summary>
	public bool ShouldWait()
	{
		GameObject gameObject = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew);
		GameObject gameObject2 = UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen);
		return gameObject.activeSelf || gameObject2.activeSelf;
	}

	/// <summary>
	/// Opens the dialogue at once, with no delay, lootbox wait or blocker, and never advances the
	/// tutorial. The character falls back to the room's introduction character; if none exists,
	/// nothing is shown. showingIntroduction stays true until the answer button is clicked.
	/// </summary>
	public void ShowIntroductionCharacter(ShopRoomInfo roomInfo, StoryCharacterInfo storyCharInfo = null)
	{
		if (storyCharInfo == null)
		{
			storyCharInfo = ResourcesHolder.Get().storyCharactersDatabase.GetIntroductionCharacterInfo(roomInfo);
		}
		if (storyCharInfo != null)
		{
			showingIntroduction = true;
			GameObject characterObject = storyCharInfo.MainPrab;
			MyBeautyFactory.DialoguePopupController fullScreenTutorial = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<MyBeautyFactory.DialoguePopupController>();
			MyBeautyFactory.DialoguePopupData dialoguePopupData = new MyBeautyFactory.DialoguePopupData
			{
				characterAvatar = characterObject,
				titleTerm = storyCharInfo.characterNameTerm
			};
			// Characters with service info get the talk layout plus their facility icon; the rest
			// use the tutorial talk layout.
			if ((Object)storyCharInfo.serviceInfo != (Object)null)
			{
				dialoguePopupData.viewStrategy = new MyBeautyFactory.TalkDialoguePopupViewStrategy();
				dialoguePopupData.facilityIconSprite = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(storyCharInfo.Tag);
			}
			else
			{
				dialoguePopupData.viewStrategy = new MyBeautyFactory.TutorialTalkDialoguePopupViewStrategy();
			}
			MyBeautyFactory.TalkButtonPanelData item = new MyBeautyFactory.TalkButtonPanelData
			{
				viewStrategy = new MyBeautyFactory.TalkButtonPanelViewStrategy(),
				buttonData = new ButtonUI2Data
				{
					onClick = delegate
					{
						CloseFullScreenTutorial();
						showingIntroduction = false;
					},
					buttonText = ScriptLocalization.Get(storyCharInfo.introductionAnswerTerm)
				},
				showDelay = GetAnswerButtonShowDelay(0)
			};
			// The scroll is cleared before the view is added, so the dialogue holds exactly one
			// answer button.
			fullScreenTutorial.GetTalkButtonsPanelManager().ClearScroll();
			fullScreenTutorial.GetTalkButtonsPanelManager().AddView(item);
			fullScreenTutorial.GetComponent<MyBeautyFactory.DialoguePopupUI>().SetCharacterAvatar(characterObject);
			fullScreenTutorial.Initialize(dialoguePopupData);
			UIManager.onShowPanel(UiPanel.DialoguePopup);
			fullScreenTutorial.GetStaffSpeechBubble().SetSpeechBubbleAnimated(ScriptLocalization.Get(storyCharInfo.introductionTextTerm));
		}
	}

	/// <summary>
	/// Localises the key built from the step tag. Only name_spa_outro is formatted, inserting the
	/// hospital name into {0} of its translation.
	/// </summary>
	private string GetFullscreenBubbleText(HospitalTutorialStep step)
	{
		string text = ScriptLocalization.Get($"TUTORIAL_V2/{step.StepTag.ToString().ToUpper()}");
		if (step.StepTag == StepTag.name_spa_outro)
		{
			return string.Format(text, GameState.Get().HospitalName);
		}
		return text;
	}

	/// <summary>
	/// If the step has no story character, nothing is shown and the step is not advanced.
	/// level_4_aloevera_outro and name_spa_intro wait a fixed 1.5 s instead of StepInfoDelay, with
	/// the blocker covering the wait.
	/// </summary>
	private IEnumerator<float> showFullScreenPopup(HospitalTutorialStep step)
	{
		StoryCharacterInfo storyCharInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(step.UiCharacter);
		if (storyCharInfo != null)
		{
			while (ShouldWait())
			{
				yield return Timing.WaitForSeconds(0.5f);
			}
			UIManager.onShowPanel(UiPanel.UIBlocker);
			if (step.StepTag == StepTag.level_4_aloevera_outro || step.StepTag == StepTag.name_spa_intro)
			{
				yield return Timing.WaitForSeconds(1.5f);
			}
			else
			{
				yield return Timing.WaitForSeconds(step.StepInfoDelay);
			}
			if (this.OnInfoPopupShow != null)
			{
				this.OnInfoPopupShow();
			}
			UIManager.onClosePanel(UiPanel.UIBlocker);
			GameObject characterObject = storyCharInfo.MainPrab;
			MyBeautyFactory.DialoguePopupController fullScreenTutorial = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<MyBeautyFactory.DialoguePopupController>();
			MyBeautyFactory.DialoguePopupData dialoguePopupData = new MyBeautyFactory.DialoguePopupData
			{
				characterAvatar = characterObject,
				titleTerm = storyCharInfo.characterNameTerm
			};
			if ((Object)storyCharInfo.serviceInfo != (Object)null)
			{
				dialoguePopupData.viewStrategy = new MyBeautyFactory.TalkDialoguePopupViewStrategy();
				dialoguePopupData.facilityIconSprite = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(storyCharInfo.Tag);
			}
			else
			{
				dialoguePopupData.viewStrategy = new MyBeautyFactory.TutorialTalkDialoguePopupViewStrategy();
			}
			MyBeautyFactory.TalkButtonPanelData item = new MyBeautyFactory.TalkButtonPanelData
			{
				viewStrategy = new MyBeautyFactory.TalkButtonPanelViewStrategy(),
				buttonData = new ButtonUI2Data
				{
					onClick = delegate
					{
						// Unless NotHideAfterClick is set, the click closes the dialogue, reports
						// the next step's tag and kills this coroutine. If that happens during the
						// 3 s wait below, the arrow is never shown. The step advances in every
						// case.
						if (!step.NotHideAfterClick)
						{
							CloseFullScreenTutorial();
							if ((Object)step.NextStep != (Object)null)
							{
								MyBeautyFactory.RateUsController.OnComeBackToSpa(step.NextStep.StepTag);
							}
							DestroyCharacter();
						}
						SetNextStep(step);
					},
					buttonText = step.GetAnswerText()
				},
				showDelay = GetAnswerButtonShowDelay(0)
			};
			fullScreenTutorial.GetTalkButtonsPanelManager().ClearScroll();
			fullScreenTutorial.GetTalkButtonsPanelManager().AddView(item);
			MyBeautyFactory.DialoguePopupUI component = fullScreenTutorial.GetComponent<MyBeautyFactory.DialoguePopupUI>();
			component.SetCharacterAvatar(characterObject);
			fullScreenTutorial.Initialize(dialoguePopupData);
			UIManager.onShowPanel(UiPanel.DialoguePopup);
			fullScreenTutorial.GetStaffSpeechBubble().SetSpeechBubbleAnimated(GetFullscreenBubbleText(step));
			// After 3 s an arrow angled -45° is placed over each answer view; with one view added
			// above, that means one arrow.
			if (step.showIndicatorOnFullscreenTutorial)
			{
				yield return Timing.WaitForSeconds(3f);
				foreach (IItemViewHolder<MyBeautyFactory.TalkButtonPanelData, MyBeautyFactory.TalkButtonPanelUI> view in fullScreenTutorial.GetTalkButtonsPanelManager().GetViews())
				{
					ShowTutorialArrowUI(((Component)view).GetComponent<RectTransform>(), step.uiArrowData.position, step.uiArrowData.scale, -45f, HandAnimType.point_down, -1);
				}
			}
		}
		yield return 0f;
	}

	/// <summary>
	/// Kills only the pending full-screen coroutine and closes the blocker it may have opened; no
	/// object is destroyed.
	/// </summary>
	private void DestroyCharacter()
	{
		if (loadCharacterCoroutine != null)
		{
			Timing.KillCoroutine(loadCharacterCoroutine);
			loadCharacterCoroutine = null;
			UIManager.onClosePanel(UiPanel.UIBlocker);
		}
	}

	private void CloseFullScreenTutorial()
	{
		UIManager.onClosePanel(UiPanel.DialoguePopup);
	}

	/// <summary>
	/// Advances a set only when its current step's info is this exact step, so a callback from a
	/// stale popup does nothing. The linear set is checked first and, on a match, also completes
	/// its step; the quest set is only moved forward.
	/// </summary>
	private void SetNextStep(HospitalTutorialStep step)
	{
		LinearTutorialSet linearTutorialSet = TutorialController_MBF.Instance.LinearTutorialSet;
		if (linearTutorialSet != null)
		{
			BaseTutorialStep linearStep = linearTutorialSet.CurrentStep;
			if ((Object)step == (Object)linearStep.GetStepInfo())
			{
				linearTutorialSet.CurrentStep.CompleteStep();
				linearTutorialSet.SetNextStep();
				return;
			}
		}
		QuestTutorialSet questTutorialSet = TutorialController_MBF.Instance.CurrentQuestTutorialSet;
		if (questTutorialSet != null)
		{
			BaseTutorialStep currentStep = questTutorialSet.CurrentStep;
			if ((Object)step == (Object)currentStep.GetStepInfo())
			{
				questTutorialSet.SetNextStep();
			}
		}
	}

	public void TargetCameraToVector(HospitalTutorialStep step, bool is_delay = true)
	{
		if (lastCameraCoroutine != null)
		{
			Timing.KillCoroutine(lastCameraCoroutine);
		}
		lastCameraCoroutine = Timing.RunCoroutine(TutorialMoveAndZoomCamera(step.CameraTargetVectorPosition, step));
	}

	/// <summary>
	/// The step's 2D offset is applied on the x/z plane; for example, pos (10,0,5) with offset
	/// (2,3) targets (12,0,8). No step is passed on, so there is no delay, lock or zoom.
	/// </summary>
	public void TargetCameraToPosition(Vector3 pos, bool is_delay = true)
	{
		if (lastCameraCoroutine != null)
		{
			Timing.KillCoroutine(lastCameraCoroutine);
		}
		lastCameraCoroutine = Timing.RunCoroutine(TutorialMoveAndZoomCamera(pos + new Vector3(currentStep.CameraTargetOffset.x, 0f, currentStep.CameraTargetOffset.y)));
	}

	/// <summary>
	/// The previous move is killed before the type is checked, so an unhandled targeting type or a
	/// missing object leaves the camera where it stopped.
	/// </summary>
	public void TargetCamera(HospitalTutorialStep step, bool is_delay = true)
	{
		if (lastCameraCoroutine != null)
		{
			Timing.KillCoroutine(lastCameraCoroutine);
		}
		switch (step.CameraTargetingType)
		{
		case CameraTargetingType.TargetVector3Position:
			lastCameraCoroutine = Timing.RunCoroutine(TutorialMoveAndZoomCamera(step.CameraTargetVectorPosition, step));
			break;
		case CameraTargetingType.TargetRotatableObject:
		{
			Vector3 b = new Vector3(step.CameraTargetOffset.x, 0f, step.CameraTargetOffset.y);
			RotatableObject rotatableObject = null;
			// PlantFrame steps with a nonzero probeTableFlag target the probe table carrying that
			// flag instead of a tag lookup.
			if (step.CameraTargetRotatableObjectTag == "PlantFrame" && step.probeTableFlag != 0)
			{
				rotatableObject = HospitalAreasMapController.Map.FindProbeTableWithFlag(step.probeTableFlag);
			}
			else if (step.CameraTargetRotatableObjectTag == "removable_palm4" && step.TargetMachineTag == "Obst_58_102")
			{
				// For this one tag and ID pair, a decoration whose removableID matches exactly
				// wins; otherwise the first same-tagged one found is used. The order comes from
				// FindObjectsOfType's array.
				List<RemovableDecoration> candidates = new List<RemovableDecoration>();
				List<RemovableDecoration> decorations = Object.FindObjectsOfType<RemovableDecoration>().ToList();
				foreach (RemovableDecoration item in decorations)
				{
					if (item.Tag.Equals(step.CameraTargetRotatableObjectTag))
					{
						if (item.removableID.Equals(step.TargetMachineTag))
						{
							rotatableObject = item;
							break;
						}
						candidates.Add(item);
					}
				}
				if (rotatableObject == null && candidates.Count > 0)
				{
					rotatableObject = candidates[0];
				}
			}
			else
			{
				rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(step.CameraTargetRotatableObjectTag, false);
			}
			if (rotatableObject != null)
			{
				lastCameraCoroutine = Timing.RunCoroutine(TutorialMoveAndZoomCamera(rotatableObject.transform.position + b, step));
			}
			break;
		}
		}
	}

	/// <summary>
	/// The step only supplies the offset and is not passed on, so this move has no delay, camera
	/// lock or zoom.
	/// </summary>
	public void TargetCamera(RotatableObject rotObj, HospitalTutorialStep step = null)
	{
		if (lastCameraCoroutine != null)
		{
			Timing.KillCoroutine(lastCameraCoroutine);
		}
		Vector3 zero = Vector3.zero;
		if ((Object)step != (Object)null)
		{
			zero = new Vector3(step.CameraTargetOffset.x, 0f, step.CameraTargetOffset.y);
		}
		lastCameraCoroutine = Timing.RunCoroutine(TutorialMoveAndZoomCamera(rotObj.transform.position + zero));
	}

	/// <summary>
	/// Zoom is read from currentStep, not _step, so a step must have been shown first; phones zoom
	/// one unit less, for example 7 becomes 6. Lock and zoom apply only when a step is given, with
	/// zoom also needing UseZooming set and fakeZoomBlock clear.
	/// </summary>
	public IEnumerator<float> TutorialMoveAndZoomCamera(Vector3 targetPos, HospitalTutorialStep _step = null)
	{
		if ((Object)_step != (Object)null)
		{
			yield return Timing.WaitForSeconds(_step.StepCameraDelay);
		}
		float zoomValue = currentStep.ZoomValue;
		float cameraMoveTime = 1.5f;
		if (ExtendedCanvasScaler.isPhone())
		{
			zoomValue -= 1f;
		}
		ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(targetPos, cameraMoveTime, (_step == null) ? false : _step.CameraLocked, (_step != null && _step.UseZooming && !_step.fakeZoomBlock) ? true : false, zoomValue);
	}

	/// <summary>
	/// Closes the avatar panels; the side panel stays open while the current step is
	/// massage_speed_up_1.
	/// </summary>
	public void StopShowCoroutines()
	{
		UIManager.onClosePanel(UiPanel.TutorialHudAvatarPanel);
		if (!(currentStep != null) || currentStep.StepTag != StepTag.massage_speed_up_1)
		{
			UIManager.onClosePanel(UiPanel.TutorialHudAvatarSidePanel);
		}
	}

	/// <summary>
	/// Parents the indicator to the map, so the vector is a position in map-local space.
	/// </summary>
	public void ShowIndicator(Vector3 vector, HandAnimType handAnimType = HandAnimType.point_down)
	{
		CreateIndicatorIfNotExist();
		IsIndicatorVisible = true;
		Indicator.transform.SetParent(HospitalAreasMapController.Map.gameObject.transform);
		Indicator.transform.localPosition = vector;
		Indicator.transform.localScale = ArrowDefaultScale;
		Indicator.transform.localRotation = ArrowDefaultRotatableRotation;
		Animator component = Indicator.GetComponent<Animator>();
		component.SetTrigger(handAnimType.ToString());
	}

	/// <summary>
	/// Does nothing while visiting, and does nothing while a hover is open unless the step forces
	/// hovers closed. The position is picked by the object's rotation, so IndicatorPositions needs
	/// an entry for every rotation value; the offsets move it along x and z.
	/// </summary>
	public void ShowIndictator(RotatableObject rObj, HandAnimType handAnimType = HandAnimType.point_down, float xOffset = 0f, float yOffset = 0f, bool setFirstSibling = false)
	{
		if (VisitingController.Instance.IsVisiting)
		{
			return;
		}
		if (rObj != null)
		{
			if (UIController.get.ActiveHover != null && !currentStep.ForceCloseHovers)
			{
				return;
			}
			CreateIndicatorIfNotExist();
			IsIndicatorVisible = true;
			Indicator.transform.SetParent(rObj.gameObject.transform);
			Indicator.transform.localPosition = currentStep.IndicatorPositions[(int)rObj.actualRotation];
			Indicator.transform.localScale = ArrowDefaultScale;
			Indicator.transform.localRotation = ArrowDefaultRotatableRotation;
			Indicator.transform.localPosition += new Vector3(xOffset, 0f, yOffset);
			if (setFirstSibling)
			{
				Indicator.transform.SetAsFirstSibling();
			}
			Animator component = Indicator.GetComponent<Animator>();
			component.SetTrigger(handAnimType.ToString());
		}
	}

	/// <summary>
	/// Uses the step's first indicator position when it has any, otherwise just the offset.
	/// Kids-area targets tilt 10° on z; patients and other objects take their own default rotation.
	/// </summary>
	public void ShowIndictator(GameObject g, Vector3 offset, bool isPatient = false, bool isKidsArea = false, HandAnimType handAnimType = HandAnimType.point_down)
	{
		if (g != null)
		{
			CreateIndicatorIfNotExist();
			IsIndicatorVisible = true;
			Indicator.transform.SetParent(g.transform);
			if (currentStep != null && currentStep.IndicatorPositions.Length != 0)
			{
				Indicator.transform.localPosition = currentStep.IndicatorPositions[0] + offset;
			}
			else
			{
				Indicator.transform.localPosition = Vector3.zero + offset;
			}
			Indicator.transform.localScale = ArrowDefaultScale;
			if (isKidsArea)
			{
				Indicator.transform.localRotation = Quaternion.Euler(0f, 0f, 10f);
			}
			else if (!isPatient)
			{
				Indicator.transform.localRotation = ArrowDefaultRotatableRotation;
			}
			else
			{
				Indicator.transform.localRotation = ArrowDefaultRotation;
			}
			Animator component = Indicator.GetComponent<Animator>();
			component.SetTrigger(handAnimType.ToString());
		}
	}

	/// <summary>
	/// Shrinks the indicator to zero instead of destroying it; every Show call sets the scale back.
	/// </summary>
	public void HideIndicator()
	{
		if ((bool)(UnityEngine.Object)Indicator)
		{
			IsIndicatorVisible = false;
			Indicator.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// Unity's null check also treats a destroyed indicator as missing. An indicator whose Canvas
	/// and Animator are both disabled is replaced with a fresh instance, so the prefab must carry
	/// both components.
	/// </summary>
	private void CreateIndicatorIfNotExist()
	{
		if (Indicator == null)
		{
			Indicator = UnityEngine.Object.Instantiate(IndicatorPrefab);
			return;
		}
		Canvas component = Indicator.GetComponent<Canvas>();
		Animator component2 = Indicator.GetComponent<Animator>();
		if (!component.enabled && !component2.enabled)
		{
			UnityEngine.Object.Destroy(Indicator);
			Indicator = UnityEngine.Object.Instantiate(IndicatorPrefab);
		}
	}

	/// <summary>
	/// Shows the arrow at unit scale and angle 0 with its canvas overridden, the material unchanged
	/// and the default sorting order.
	/// </summary>
	public void ShowTutorialArrowUI(RectTransform rect, Vector2 pos, HandAnimType handAnimType = HandAnimType.point_down)
	{
		tutorialArrowUI.Show(rect, Vector3.one, pos, 0f, handAnimType, true, false, -1);
	}

	/// <summary>
	/// Each image is started only once until StopBlinking clears it. Its Animator is disabled so it
	/// can't overwrite the scale the coroutine sets. maxScale 1.3 pulses between the original scale
	/// and 1.3 times it.
	/// </summary>
	public void BlinkImage(Image target, float maxScale = 1.3f, bool isHighlighted = true, float delay = 0f)
	{
		if (blinkTargets == null)
		{
			blinkTargets = new Dictionary<Image, Vector3>();
		}
		if (!blinkTargets.ContainsKey(target))
		{
			blinkTargets.Add(target, target.transform.localScale);
			if (blinkImageCoroutine == null)
			{
				blinkImageCoroutine = new List<IEnumerator<float>>();
			}
			Vector3 localScale = target.transform.localScale;
			blinkImageCoroutine.Add(Timing.RunCoroutine(BlinkImageCoroutine(target, localScale, maxScale)));
			Animator component = target.GetComponent<Animator>();
			if ((bool)(UnityEngine.Object)component)
			{
				component.enabled = false;
			}
		}
	}

	/// <summary>
	/// Restores the saved scale and Animator of each image that still exists, removes all
	/// highlights, then kills every pulse coroutine and clears both collections.
	/// </summary>
	public void StopBlinking()
	{
		if (blinkTargets == null || blinkTargets.Count == 0)
		{
			return;
		}
		foreach (KeyValuePair<Image, Vector3> blinkTarget in blinkTargets)
		{
			if (!(blinkTarget.Key == null))
			{
				blinkTarget.Key.transform.localScale = blinkTarget.Value;
				Animator component = blinkTarget.Key.GetComponent<Animator>();
				if ((bool)(UnityEngine.Object)component)
				{
					component.enabled = true;
				}
			}
		}
		UIController.get.DestroyAllHighlights();
		if (blinkImageCoroutine != null)
		{
			for (int i = 0; i < blinkImageCoroutine.Count; i++)
			{
				Timing.KillCoroutine(blinkImageCoroutine[i]);
			}
			blinkImageCoroutine.Clear();
		}
		blinkTargets.Clear();
	}

	/// <summary>
	/// PingPong over 0.5 s sends t from 0 to 1 and back each second; at Time.time 0.25, t is 0.5
	/// and the scale is 1.15 times the original for a 1.3 scalar. The loop ends once the image is
	/// destroyed.
	/// </summary>
	private IEnumerator<float> BlinkImageCoroutine(Image target, Vector3 minScale, float minScaleScalar)
	{
		float duration = 0.5f;
		while (target != null)
		{
			float t = Mathf.PingPong(Time.time, duration) / duration;
			Vector3 localScale = Vector3.Lerp(minScale, minScale * minScaleScalar, t);
			target.transform.localScale = localScale;
			yield return 0f;
		}
		// The coroutine list is dropped only when no tracked image remains alive.
		if (blinkTargets == null || blinkTargets.Keys.All((Image k) => k == null))
		{
			blinkImageCoroutine = null;
		}
	}

	public void ShowTutorialArrowUI(RectTransform rect, Vector2 pos, Vector3 localScale, float angle = 0f, HandAnimType handAnimType = HandAnimType.point_down, int sortingOrder = -1)
	{
		tutorialArrowUI.Show(rect, localScale, pos, angle, handAnimType, true, false, sortingOrder);
	}

	/// <summary>
	/// Exposes the canvas-override and material flags, which the other overloads fix at true and
	/// false.
	/// </summary>
	public void ShowTutorialArrowUIForScroll(RectTransform rect, Vector2 pos, Vector3 localScale, float angle, bool overrideCanvas, bool changeMaterial, HandAnimType handAnimType = HandAnimType.point_down)
	{
		tutorialArrowUI.Show(rect, localScale, pos, angle, handAnimType, overrideCanvas, changeMaterial, -1);
	}

	/// <summary>
	/// Base delay plus one interval per button index; for example, delay 0.5 and interval 0.2 give
	/// 0.9 for button 2. Both calls here pass 0, so they get the base delay.
	/// </summary>
	private float GetAnswerButtonShowDelay(int buttonId)
	{
		float delay = showAnswerButtonsDelay.Value;
		return delay + (float)buttonId * showAnswerButtonsInterval.Value;
	}
}

/*
 * Holds the data for one tutorial step as an asset: its rewards, delays, camera targeting, cloud
 * and arrow layout, and links to the next, rollback, previous and level-up steps, so steps form a
 * graph of assets. At runtime, GetAnswerText turns the step tag into a localized reply for
 * interaction steps. GetController builds a controller object from a type name by reflection.
 */
using System;
using System.Collections.Generic;
using Hospital;
using Hospital.Story;
using IsoEngine;
using UnityEngine;

public class HospitalTutorialStep : ScriptableObject
{
	/// <summary>
	/// Arrow placement is serialized inline in the step asset. Scale defaults to one so an arrow
	/// left unedited keeps its natural size.
	/// </summary>
	[Serializable]
	public class TutorialUIArrowData
	{
		[SerializeField]
		public float angle;

		[SerializeField]
		public Vector2 position = Vector2.zero;

		[SerializeField]
		public Vector3 scale = Vector3.one;
	}

	public StepTag StepTag;

	public int CoinsReward;

	public int ExperienceReward;

	public float StepArrowDelay;

	public float StepInfoDelay;

	public float StepCameraDelay;

	public bool ForceCloseHovers;

	public string TutorialStepInfo;

	public bool NotHideAfterClick;

	public bool ShowBubbleAnim;

	public bool SaveOnEnter;

	public string StepDescription;

	public string TargetMachineTag;

	public bool UseZooming;

	public float ZoomValue;

	public CameraTargetingType CameraTargetingType;

	public bool CameraLocked;

	public string CameraTargetRotatableObjectTag;

	public Vector2 CameraTargetOffset = new Vector2(0f, 0f);

	public Vector3 CameraTargetVectorPosition;

	public Vector3[] IndicatorPositions;

	public Vector2 InGameCloudPos = new Vector2(0f, 0f);

	public float InGameCloudWidth = 480f;

	public bool isBottomSmallCloud = true;

	public StoryCharacter.StoryCharacterTag UiCharacter = StoryCharacter.StoryCharacterTag.ann_character;

	public IAPShopPackageID iapShopPacakgeID = IAPShopPackageID.bundle_CoinsForAdBundle;

	public StepInfoType StepInfoType;

	public HospitalTutorialStep NextStep;

	public bool isFreePlayStep;

	public int LevelConstraint = 1;

	public bool BuyFromNewlyUnlockedSection = true;

	public HospitalTutorialStep RollbackStep;

	public List<HospitalTutorialStep> PrevSteps;

	public string ControllerName;

	public UiPanel panel;

	public ShopCategory shopCategory;

	public ShopSubcategory subShopCategory = ShopSubcategory.Default;

	public ProbeTable.Flag probeTableFlag;

	public StoryCharacter.StoryCharacterTag storyCharacterTag;

	[SerializeField]
	public TutorialUIArrowData uiArrowData;

	public DiagRoomType diagRoomType;

	public StaticRoom staticRoom;

	public int WaveNumber = -1;

	public int ClientInWaveNumber = -1;

	public int chapterTaskIndex = -1;

	public List<UiPanel> ignoringPanels = new List<UiPanel>();

	public bool showIndicatorOnFullscreenTutorial;

	public MyBeautyFactory.NewspaperType newspaperType;

	public MyBeautyFactory.InfographicType infographicType;

	public HospitalTutorialStep LvlUpStep;

	public bool NextStepOnAvatarTap;

	public bool fakeZoomBlock;

	public bool hideSmallCloudWhenAnyPopupOnStackOn;

	public Vector2i RotatablePosition = Vector2i.zero;

	/// <summary>
	/// Only interaction steps have an answer; every other type returns null. The key is the
	/// upper-cased tag name, so a tag named build_room gives "TUTORIAL_V2/BUILD_ROOM_ANSWER". If
	/// that lookup is null or empty, the generic OK answer is used.
	/// </summary>
	public string GetAnswerText()
	{
		if (StepInfoType == StepInfoType.INTERACTION)
		{
			string term = $"TUTORIAL_V2/{StepTag.ToString().ToUpper()}_ANSWER";
			string text = I2.Loc.ScriptLocalization.Get(term);
			return (!string.IsNullOrEmpty(text)) ? text : I2.Loc.ScriptLocalization.Get("TUTORIAL_V2/TUTORIAL_OK_ANSWER");
		}
		return null;
	}

	/// <summary>
	/// Each call creates a new controller instance. It returns null when the name is empty or
	/// Type.GetType cannot resolve it. Without an assembly qualifier, that lookup searches only the
	/// calling assembly and mscorlib.
	/// </summary>
	public BaseTutorialStep GetController()
	{
		if (string.IsNullOrEmpty(ControllerName))
		{
			return null;
		}
		Type type = Type.GetType(ControllerName);
		if (type == null)
		{
			return null;
		}
		// The type needs a public parameterless constructor; without one this throws rather than
		// returning null.
		object obj = Activator.CreateInstance(type);
		if (obj == null)
		{
			return null;
		}
		// A type that does not derive from BaseTutorialStep throws InvalidCastException here.
		return (BaseTutorialStep)obj;
	}
}

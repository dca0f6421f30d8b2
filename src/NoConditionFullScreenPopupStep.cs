/*
 * Runs tag-specific side effects for tutorial popups that need no condition. PostShowStep adjusts
 * the scene when the step appears, OnStepCompleted grants rewards, places items or moves the
 * camera when it finishes, and OnDestroy tidies up. Only the level_6_client_card_info tag
 * subscribes to panel-shown events. When the client card appears, that step frames the card's
 * treatment slots with a vignette and starts the delayed-arrow countdown. The arrow delay depends
 * on whether that framing has already run, and ShowDelayedIndicator is overridden to do nothing.
 */
using UnityEngine;
using SimpleUI;
using Hospital;
using MyBeautyFactory;
using ProductionInitializer = MyBeautyFactory.ProductionInitializer;
using IsoEngine;

public class NoConditionFullScreenPopupStep : DelayedArrowTutorialStep
{

	/// <summary>
	/// Level compared with the player's actual level; experience is topped up to the amount
	/// GetExpForLevel returns for the level below it.
	/// </summary>
	private const int NAME_SPA_LEVEL = 3;

	/// <summary>
	/// Looked up in the client controller; if no client with this ID exists, the
	/// first-premium-treatment step is skipped.
	/// </summary>
	private const long clientID = 100L;

	private enum AnimState
	{
		GIFTS,
		TIMER
	}

	private AnimState currentAnimState;

	/// <summary>
	/// True until AnimToGifts has run once; GetArrowDelay uses it to pick 2 seconds for the first
	/// wait and 5 seconds afterwards.
	/// </summary>
	private bool firstAnim = true;

	public NoConditionFullScreenPopupStep() : base()
	{
	}

	protected override void PostShowStep()
	{
		// The tags are checked in an else-if chain, so at most one branch runs per step.
		if (stepInfo.StepTag == StepTag.regenerating_shampoo_2_start)
		{
			// Closes the production popup; OnDestroy for the same tag later force-clicks the hair
			// product maker.
			ProductionInitializer prodInitializer = UIManager.onGetPanelReference.Invoke(UiPanel.ProductionPopup).GetComponent<ProductionInitializer>();
			prodInitializer.Exit();
		}
		else if (stepInfo.StepTag == StepTag.hair_salon_speed_up_tip)
		{
			// The hairdresser is force-clicked only while some building hover is active and the
			// object is found on the map.
			BuildingHover hover = BuildingHover.GetActive();
			if (hover != null)
			{
				RotatableObject hairSalon = HospitalAreasMapController.Map.FindRotatableObject("Hairdresser");
				if (hairSalon != null)
				{
					hairSalon.ForceClick(false, true);
				}
			}
		}
		else if (stepInfo.StepTag == StepTag.level_6_client_card_info)
		{
			MedicineRef medicineRef = MedicineRef.Parse("BaseElixir(10)");
			// Grants one unit only when the player has none, so repeating the step does not stack
			// the elixir.
			if (GameState.Get().GetCureCount(medicineRef) == 0)
			{
				GameState.Get().AddResource(medicineRef, 1, true, EconomySource.Tutorial);
			}
		}
		else if (stepInfo.StepTag == StepTag.level_6_treatment_premium_first_treatment_completed_2)
		{
			GameState.Get().FirstPremiumClientStepCompleted = true;
		}
		else if ((stepInfo.StepTag == StepTag.level_6_treatment_premium_first_treatment_completed
		          && !ReferenceHolder.Get().clientController.IsClientWithIDExist(clientID)))
		{
			// With no tutorial client present, the set moves on at once and the rest of the step
			// is skipped.
			set.SetNextStep();
			return;
		}
	}

	public override void OnDestroy()
	{
		// Paired with the production-popup exit in PostShowStep for the same tag.
		if (stepInfo.StepTag == StepTag.regenerating_shampoo_2_start)
		{
			RotatableObject prodMakerTable = HospitalAreasMapController.Map.FindRotatableObject("HairProductMaker");
			if (prodMakerTable != null)
			{
			    prodMakerTable.ForceClick(true, true);
			}
		}
		// Removed for every tag, because removing a handler that was never added has no effect on
		// a C# event.
		UIComponent.OnShowed -= UIComponent_OnShowed;
		base.OnDestroy();
	}

	protected override void OnStepCompleted()
	{
		if (stepInfo.StepTag == StepTag.massage_treatment_intro)
		{
			Rotations massageInventory = HospitalAreasMapController.Map.GetPrefabInfo("Massage");
			if (massageInventory != null)
			{
				// Places a Massage item with North rotation at Vector2i.empty and announces it, so
				// the room is added when the intro completes.
				HospitalAreasMapController.Map.GenerateSimpleRotatableItem(massageInventory, Rotation.North, Vector2i.empty);
				NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(massageInventory, 0, 0));
			}
		}
		if (stepInfo.StepTag == StepTag.ella_queues_full && GameState.Get().actualLevel < NAME_SPA_LEVEL)
		{
			// Example: if GetExpForLevel(2) returns 500 and the player has 320, then 180 is added;
			// a zero or negative difference adds nothing.
			int expToAdd = GameState.Get().GetExpForLevel(NAME_SPA_LEVEL - 1) - GameState.Get().ExperienceAmount;
			if (expToAdd > 0)
			{
				GameState.Get().AddResource(
					ResourceType.Exp,
					expToAdd,
					EconomySource.Lvl2LastStepCompleted);

				// The particle starts at the world point under the current pointer, and its
				// callback updates the experience counter by the same amount.
				ReferenceHolder.Get().giftSystem.CreateGiftParticle(
					GiftType.Exp,
					Camera.main.ScreenToWorldPoint(Input.mousePosition),
					expToAdd,
					0f,
					1.75f,
					Vector3.one,
					new Vector3(1f, 1f, 1f),
					null,
					null,
					() => GameState.Get().UpdateCounter(ResourceType.Exp, expToAdd));
			}
		}
		if (stepInfo.StepTag == StepTag.magazine_lvl_4_response)
		{
			BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
		}
		if (stepInfo.StepTag == StepTag.level_6_client_card_info)
		{
			// Fixed rectangle for the vignette, used once the client card step completes.
			ShowVignette(new Rect(510f, -265f, 410f, 310f), TutorialFocusVignetteAnimationCurveType.SmallBounce);
		}
		if (stepInfo.StepTag == StepTag.level_3)
		{
			TutorialUIController_MBF.Instance.TargetCameraToPosition(new Vector3(58f, 0f, 87f));
		}
		if (stepInfo.StepTag == StepTag.guest_house_intro)
		{
			RotatableObject guestHouse = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			if (guestHouse != null)
			{
				guestHouse.ForceClick(true, true);
			}
		}
	}

	protected override void SubscribeToCompleteNotification()
	{
		if (stepInfo.StepTag == StepTag.level_6_client_card_info)
		{
			// Only the client card step listens for panels being shown.
			UIComponent.OnShowed += UIComponent_OnShowed;
		}
	}

	private void UIComponent_OnShowed(UiPanel panel)
	{
		if (panel == UiPanel.ClientCardNew && stepInfo.StepTag == StepTag.level_6_client_card_info)
		{
			AnimToGifts(TutorialFocusVignetteAnimationCurveType.LargeScale);
		}
	}

	private void AnimToGifts(TutorialFocusVignetteAnimationCurveType curve)
	{
		// Returns early if the card or its transform is missing, leaving the state and timer
		// untouched.
		ClientCardV3UI card = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3UI>();
		if (card == null)
		{
			return;
		}
		RectTransform trasform = card.treatmentSlotsPanel.gameObject.GetComponent<RectTransform>();
		if (trasform == null)
		{
			return;
		}
		// The vignette sits at the panel's anchored position and is scaled up from the panel's
		// size; e.g. a 300 by 100 panel gives a 420 by 170 rectangle.
		ShowVignette(new Rect(trasform.anchoredPosition.x, trasform.anchoredPosition.y, trasform.rect.width * 1.4f, trasform.rect.height * 1.7f), curve);
		// Starts the delayed-arrow countdown and clears firstAnim, so later waits use the longer
		// delay.
		currentAnimState = AnimState.TIMER;
		StartCounting();
		firstAnim = false;
	}

	protected override float GetArrowDelay()
	{
		return firstAnim ? 2f : 5f;
	}

	protected override void ShowDelayedIndicator()
	{
	}

	private Rect GetRectPosition(RectTransform transform)
	{
		Vector3[] worldCorners = new Vector3[4];
		transform.GetWorldCorners(worldCorners);
		// GetWorldCorners fills bottom-left at index 0 and top-right at index 2, so their
		// differences give the width and height.
		Rect rect = new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y);
		Rect adjustRect = RectTransformUtility.PixelAdjustRect(transform, UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).GetComponent<Canvas>());
		return rect;
	}
}

/*
 * Shows a fullscreen tutorial popup only when no other popup is open, with two special cases. For
 * level_6_enhancement_shop_intro, the condition also needs the level and experience from the tag
 * fields or no enhancement resources, rechecked on experience, resource and panel-close events.
 * The concierge step in a quest set, outside visiting mode, marks the concierge tutorial done,
 * points at the concierge, and completes when it is clicked. Other steps only wait for an empty UI
 * stack, checked on panel close and after a 0.1 second delay.
 */
using MyBeautyFactory;
using Hospital;
using UnityEngine;

public class FullscreenPopupWhenNoPopupOnStackStep : DelayedArrowTutorialStep
{
	private int requiredLevel;
	private int requiredExp;

	private void SetUpData()
	{
		// The level comes from the camera tag and the experience from the machine tag.
		requiredLevel = int.Parse(stepInfo.CameraTargetRotatableObjectTag);
		requiredExp = int.Parse(stepInfo.TargetMachineTag);
	}

	protected override void SubscribeToCompleteNotification()
	{
		if (IsSpecialConciergeStep())
		{
			// The flag is also set again in OnStepCompleted.
			GameState.Get().IsConciergeTutorialCompleted = true;
			ShowArrowOnConcierge(true);
			NotificationCenter.Instance.OnClickStaticInteractable.Notification +=
				OnClickStaticInteractable_Notification;
		}
	}

	private void OnClickStaticInteractable_Notification(LockedFeatureEventArgs eventArgs)
	{
		if (IsSpecialConciergeStep() && eventArgs.lockedFeture == LockedFeature.concierge)
		{
			set.SetNextStep();
		}
	}

	private void ShowArrowOnConcierge(bool show)
	{
		if (show)
		{
			Concierge conciergeComponent = Object.FindObjectOfType<Concierge>();
			if (conciergeComponent != null && conciergeComponent.gameObject != null)
			{
				TutorialUIController_MBF.Instance.ShowIndictator(conciergeComponent.gameObject, Vector3.zero, false, false, TutorialUIController_MBF.HandAnimType.point_down);
			}
		}
		else
		{
			HideInGameIndicator();
		}
	}

	protected override void SubscribeToConditionNotification()
	{
		if (stepInfo.StepTag == StepTag.level_6_enhancement_shop_intro)
		{
			SetUpData();
			NotificationCenter.Instance.ExpAmountChanged.Notification += ExpAmountChanged_Notification;
			NotificationCenter.Instance.ResourceAmountChanged.Notification += ResourceAmountChanged_Notification;
		}

		UIComponent.OnClosed += UIComponent_OnClosed;
		// Only these two cases check right away; other steps wait for a panel close or the delayed
		// check.
		if (stepInfo.StepTag == StepTag.level_6_enhancement_shop_intro || IsSpecialConciergeStep())
		{
			CheckCondition();
		}
	}

	private bool IsSpecialConciergeStep()
	{
		// All three must hold: a quest tutorial set, the enhancements_info_part2 tag, and not
		// visiting.
		return set is QuestTutorialSet && stepInfo.StepTag == StepTag.enhancements_info_part2 &&
		       !VisitingController.Instance.IsVisiting;
	}

	protected override void OnStepCompleted()
	{
		switch (stepInfo.StepTag)
		{
			case StepTag.unlock_clay_popup_close:
				GiveMedicineReward(new MedicineRef(MedicineType.BasePlant, 0), 5);
				break;
			case StepTag.unlock_salt_field_close:
				GiveMedicineReward(new MedicineRef(MedicineType.BasePlant, 5), 5);
				break;
		}

		if (IsSpecialConciergeStep())
		{
			GameState.Get().IsConciergeTutorialCompleted = true;
		}
	}

	private void ResourceAmountChanged_Notification(ResourceAmountChangedEventArgs eventArgs)
	{
		CheckCondition();
	}

	private void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
	{
		CheckCondition();
	}

	private void UIComponent_OnClosed(UiPanel panel)
	{
		// The enhancement intro rechecks the full condition; other steps only need an empty popup
		// stack.
		if (stepInfo.StepTag == StepTag.level_6_enhancement_shop_intro)
		{
			CheckCondition();
		}
		else
		{
			CheckIsAnyPopupOpened();
		}
	}

	protected override void PostShowStep()
	{
		if (stepInfo.StepTag == StepTag.level_6_enhancement_shop_intro)
		{
			return;
		}

		StartCounting();
	}

	public override void OnDestroy()
	{
		UIComponent.OnClosed -= UIComponent_OnClosed;
		ShowArrowOnConcierge(false);
		NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
		NotificationCenter.Instance.ResourceAmountChanged.Notification -= ResourceAmountChanged_Notification;
		NotificationCenter.Instance.OnClickStaticInteractable.Notification -=
			OnClickStaticInteractable_Notification;
		base.OnDestroy();
	}

	protected override bool HasCondition()
	{
		return true;
	}

	protected override void ShowDelayedIndicator()
	{
		CheckIsAnyPopupOpened();
	}

	private void CheckCondition()
	{
		// Example: a step requiring level 6 and 100 exp, with the player at level 6 and 80 exp,
		// still passes when no enhanced cure is held; for the concierge step, the popup test alone
		// decides.
		if (HaveRequiredExp() || HaventAnyEnhancementResources() || IsSpecialConciergeStep())
		{
			if (IsAnyPopupNotOpened())
			{
				// The handlers are removed first so later events stop re-running this check.
				UIComponent.OnClosed -= UIComponent_OnClosed;
				NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
				NotificationCenter.Instance.ResourceAmountChanged.Notification -=
					ResourceAmountChanged_Notification;
				SetConditionFulified();
			}
		}
	}

	private bool HaveRequiredExp()
	{
		return GameState.Get().actualLevel > requiredLevel ||
		       GameState.Get().actualLevel == requiredLevel && GameState.Get().ExperienceAmount >= requiredExp;
	}

	private bool IsAnyPopupNotOpened()
	{
		return UIManager.isStackEmpty() && !IsActive();
	}

	public bool HaventAnyEnhancementResources()
	{
		// An empty enhanced-item list counts as having no resources, so the method returns true.
		foreach (MedicineRef enhanced in ResourcesHolder.Get().GetEnhancedItemsOnCurrentLevel())
		{
			int cures = GameState.Get().GetCureCount(enhanced);
			if (cures > 0)
			{
				return false;
			}
		}

		return true;
	}

	private void CheckIsAnyPopupOpened()
	{
		// Used by non-enhancement steps, and it removes only the panel-close handler.
		if (UIManager.isStackEmpty() && !IsActive())
		{
			SetConditionFulified();
			UIComponent.OnClosed -= UIComponent_OnClosed;
		}
	}

	protected override float GetArrowDelay()
	{
		return 0.1f;
	}
}

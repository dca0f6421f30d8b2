/*
 * Reuses the click and badge handling of ClickRotatableObjectStep but registers it as a condition
 * in SubscribeToConditionNotification; the base completion subscription is emptied. While the step
 * is not active, OnUpdate counts SHOW_ARROW_DELAY seconds down and then marks the condition
 * fulfilled.
 */
using Hospital;
using BadgeSystem;
using UnityEngine;

public class ClickRotatableObjectWithSpecialConditionsStep : ClickRotatableObjectStep {
	private const float SHOW_ARROW_DELAY = 5.5f;
	private float timeToShowArrow;

	protected override void SubscribeToConditionNotification() {
		timeToShowArrow = SHOW_ARROW_DELAY;

		NotificationCenter.Instance.OnClickWorking.Notification += OnClickWorking_Notification;
		BadgeController.onBadgeClickedAction = onBadgeClickedAction;
	}

	protected override void SubscribeToCompleteNotification() {}

	public override void OnUpdate() {
		if(IsActive()) {
			return;
		}

		// Example: at 60 fps the countdown drops below zero after roughly 330 frames.
		// SetConditionFulified is then called on every update until IsActive returns true.
		timeToShowArrow -= Time.deltaTime;
		if(timeToShowArrow < 0) {
			SetConditionFulified();
		}
	}

	protected override bool HasCondition() {
		return true;
	}

	public override void OnDestroy() {
		BadgeController.onBadgeClickedAction = null;

		base.OnDestroy();
		NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;
	}
}

/*
 * Subscribes to no completion notification, so nothing here advances the step.
 */
using UnityEngine;
using SimpleUI;
using Hospital;
using MyBeautyFactory;

public class NoLogicStep : BaseTutorialStep
{
	public NoLogicStep() : base()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
	}
}

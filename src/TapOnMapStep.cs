/*
 * Waits for the panel named by stepInfo.panel to start showing, then advances. PostShowStep starts
 * the countdown, and ShowDelayedIndicator then places a pointing hand at
 * stepInfo.CameraTargetVectorPosition.
 */
using MyBeautyFactory;
using UnityEngine;

public class TapOnMapStep : DelayedArrowTutorialStep {

    protected override void SubscribeToCompleteNotification ()
    {
        UIComponent.OnShow += UIComponent_OnShow;
    }

    protected override void PostShowStep ()
    {
        StartCounting ();
    }

    private void UIComponent_OnShow (UiPanel panel)
    {
        if (panel == stepInfo.panel) {
            set.SetNextStep ();
        }
    }

    public override void OnDestroy ()
    {
        // Hides the hand before unsubscribing and running the base teardown.
        ShowInGameArrow (false);
        UIComponent.OnShow -= UIComponent_OnShow;
        base.OnDestroy ();
    }

    private void ShowInGameArrow (bool show) {
        if (show) {
            Vector3 arrowOffset = Vector3.zero;
            // Only the unlock_salt_field_pointer step shifts the hand by a fixed offset; every
            // other step uses the position unchanged.
            if (stepInfo.StepTag == StepTag.unlock_salt_field_pointer) {
                arrowOffset = new Vector3 (-19.27f, 24.5f, -19.27f);
            }
            TutorialUIController_MBF.Instance.ShowIndicator (stepInfo.CameraTargetVectorPosition + arrowOffset, TutorialUIController_MBF.HandAnimType.point_down);
        } else {
            HideInGameIndicator ();
        }
    }

    protected override void ShowDelayedIndicator ()
    {
        ShowInGameArrow (true);
    }
}

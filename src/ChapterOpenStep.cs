/*
 * Pins a hand indicator on the target rotatable and advances when the panel named in the step data
 * opens. The service popup hides the indicator while it is open, and the indicator comes back when
 * the popup closes.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class ChapterOpenStep : BaseTutorialStep
{
    readonly Vector2 arrowPosition = new Vector2(100f, -40f);

    protected override void SubscribeToCompleteNotification()
    {
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClose += UIComponent_OnClose;
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup)
        {
            HideUiIndicator();
            // Running PostShowStep again pins the indicator back on the same rotatable.
            PostShowStep();
        }
    }

    protected override void PostShowStep()
    {
        RotatableObject rot = Hospital.HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag, false);
        TutorialUIController_MBF.Instance.ShowIndictator(rot, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        // The step's panel is checked first, so if it is the service popup itself, opening that
        // popup advances the set instead of only hiding the indicator.
        if (panel == stepInfo.panel)
        {
            set.SetNextStep();
        }
        else if (panel == UiPanel.ServicePopup)
        {
            HideInGameIndicator();
        }
    }

    public override void OnDestroy()
    {
        HideInGameIndicator();
        UIComponent.OnClose -= UIComponent_OnClose;
        UIComponent.OnShow -= UIComponent_OnShow;
        base.OnDestroy();
    }
}

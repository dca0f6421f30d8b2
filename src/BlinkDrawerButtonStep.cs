/*
 * Points the player at the shop button, or, in non-linear sets where the target building already
 * stands on the map, at that building. The handlers chosen at subscribe time decide how the step
 * ends. Showing the shop screen advances the set. Placing the target building jumps to a
 * `PrevSteps` entry. For two specific tags, `PostShowStep` skips ahead to another `PrevSteps`
 * entry when the building already exists.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class BlinkDrawerButtonStep : BaseTutorialStep
{
    /// <summary>
    /// Indexes into the definition's `PrevSteps`, read through `GetPrevStep` as jump targets.
    /// </summary>
    private const int SHOP_STEP = 0;
    private const int ALREADY_BUILDED_SKIP_STEP = 1;
    private readonly Vector2 arrowPosition = new Vector2(-87f, 30f);

    /// <summary>
    /// The mode is fixed here: either wait for the shop and building placement, or only hide the
    /// indicator when a rotatable object is clicked.
    /// </summary>
    protected override void SubscribeToCompleteNotification()
    {
        if (!IsRotatableAlreadyBuilding())
        {
            UIComponent.OnShowed += UIComponent_OnShowed;
            UIComponent.OnShow += UIComponent_OnShow;
            NotificationCenter.Instance.BuildingToMapAdded.Notification += BuildingToMapAdded_Notification;
        }
        else
        {
            NotificationCenter.Instance.OnClickRotatableObject.Notification += OnClickRotatableObject_Notification;
        }
    }

    private void OnClickRotatableObject_Notification(DummyRemovedEventArgs eventArgs)
    {
        HideInGameIndicator();
    }

    /// <summary>
    /// Always false for linear sets or when the step names no target. Otherwise it is true when the
    /// map holds that object.
    /// </summary>
    private bool IsRotatableAlreadyBuilding()
    {
        if (set is LinearTutorialSet || string.IsNullOrEmpty(stepInfo.CameraTargetRotatableObjectTag))
        {
            return false;
        }

        RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
        return rotatableObject != null;
    }

    /// <summary>
    /// Only placement of the step's own target counts. If the `SHOP_STEP` entry is absent, the step
    /// stays as it is.
    /// </summary>
    private void BuildingToMapAdded_Notification(RotationNotificationEventArgs eventArgs)
    {
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            HospitalTutorialStep nextStep = GetPrevStep(SHOP_STEP);
            if (nextStep != null)
            {
                set.SetStep(nextStep);
            } 
        }
    }

    /// <summary>
    /// Hides the arrow as the shop starts to show; the set advances only once the shop has finished
    /// showing.
    /// </summary>
    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            HideUiIndicator();
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            set.SetNextStep();
        }
    }

    /// <summary>
    /// For these two tags the check ignores the set type, unlike `IsRotatableAlreadyBuilding`. An
    /// existing building makes the step return after the jump, even when no skip step is defined,
    /// so no arrow is shown.
    /// </summary>
    protected override void PostShowStep()
    {
        if (stepInfo.StepTag == StepTag.hair_product_maker_shop_arrow || stepInfo.StepTag == StepTag.relax_hut_open_shop)
        {
            if (!string.IsNullOrEmpty(stepInfo.CameraTargetRotatableObjectTag))
            {
                RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
                if (rotatableObject != null)
                {
                    HospitalTutorialStep prevStep = GetPrevStep(ALREADY_BUILDED_SKIP_STEP);
                    if (prevStep != null)
                    {
                        set.SetStep(prevStep);
                    }

                    return;
                }
            }
        }

        // Re-checks the map and, when the building is found, places the indicator on it and aims
        // the camera at a point offset from its position. Otherwise the arrow goes to the HUD shop
        // button.
        if (IsRotatableAlreadyBuilding())
        {
            RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
            if (rotatableObject != null)
            {
                TutorialUIController_MBF.Instance.ShowIndictator(rotatableObject);
                TutorialUIController_MBF.Instance.TargetCameraToPosition(rotatableObject.transform.position + new Vector3(2f, 0f, 2f));
            }
        }
        else
        {
            HUDPanelUI hUDPanelUI = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(hUDPanelUI.GetShopButton().GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, 45f, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    /// <summary>
    /// The arrow is hidden first, then all four handlers are removed, whichever mode was used.
    /// </summary>
    public override void OnDestroy()
    {
        HideUiIndicator();
        base.OnDestroy();
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        NotificationCenter.Instance.BuildingToMapAdded.Notification -= BuildingToMapAdded_Notification;
        NotificationCenter.Instance.OnClickRotatableObject.Notification -= OnClickRotatableObject_Notification;
    }
}

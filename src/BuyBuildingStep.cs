/*
 * Walks the player through buying a building from the shop. An arrow points at the wanted
 * subcategory tab until it is opened, then at the building's card, and the set advances once a
 * building with the target tag is added to the map. Closing the shop sends the set back to an
 * earlier step, or ends a quest tutorial when there is none. Reopening the shop with the
 * subcategory drawer shut also steps back.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class BuyBuildingStep : BaseTutorialStep
{
    /// <summary>
    /// Arguments to GetPrevStep that pick the earlier step to return to when the shop closes or
    /// reopens.
    /// </summary>
    const int BLINK_DRAWER_BUTTON = 0;
    const int BLINK_CATEGORY_BUTTON = 1;
    private readonly Vector2 itemArrowPosition = new Vector2(-165, -245f);
    private readonly Vector2 firstItemArrowPosition = new Vector2(114.4f, -198f);
    private readonly Vector2 subCategoryArrowPosition = new Vector2(0f, -80f);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.BuildingToMapAdded.Notification += BuildingToMapAdded_Notification;
        NotificationCenter.Instance.ShopSubTabOpened.Notification += ShopSubTabOpened_Notification;
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnClosed += UIComponent_OnClosed;
    }

    /// <summary>
    /// Keeps a single arrow matched to the subtab that is open.
    /// </summary>
    private void ShopSubTabOpened_Notification(ShopSubTabOpenEventArgs eventArgs)
    {
        if (eventArgs.shopSubCategory == stepInfo.subShopCategory)
        {
            // Both branches hide before they show because every hide path calls HideUiIndicator,
            // and running it second could clear the arrow just shown.
            ShowSubCategoryArrow(false);
            ShowArrowOnBuildingCard(true);
        }
        else
        {
            ShowArrowOnBuildingCard(false);
            ShowSubCategoryArrow(true);
            Debug.LogError(eventArgs.shopSubCategory);
        }

    }

    /// <summary>
    /// With no earlier step to return to, only a QuestTutorialSet is ended here, and other sets
    /// keep this step current.
    /// </summary>
    private void UIComponent_OnClosed(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            var prevStep = GetPrevStep(BLINK_DRAWER_BUTTON);
            if (prevStep != null)
            {
                set.SetStep(prevStep, false);
            }
            else if(set is QuestTutorialSet)
            {
                set.CurrentStep = null;
                set.OnTutorialEnded();
            }
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            //while drawer is open
            var popup = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopScreenUI>();
            // While the drawer is open the step stays as it is. Only a shop shown with its drawer
            // shut sends the set back to the category-button step.
            if (popup.subcategoriesPanel.gameObject.activeSelf)
            {
                return;
            }

            var prevStep = GetPrevStep(BLINK_CATEGORY_BUTTON);
            if (prevStep != null)
            {
                set.SetStep(prevStep, false);
            }
        }
    }

    private void BuildingToMapAdded_Notification(RotationNotificationEventArgs eventArgs)
    {
        // Only a building whose tag matches the step's target completes the step, and other
        // purchases are ignored.
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            set.SetNextStep();
        }
    }

    public override void OnDestroy()
    {
        ShowArrowOnBuildingCard(false);
        ShowSubCategoryArrow(false);
        base.OnDestroy();
        NotificationCenter.Instance.BuildingToMapAdded.Notification -= BuildingToMapAdded_Notification;
        NotificationCenter.Instance.ShopSubTabOpened.Notification -= ShopSubTabOpened_Notification;
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClosed -= UIComponent_OnClosed;
    }

    private void ShowSubCategoryArrow(bool show)
    {
        if (show)
        {
            ShopInitializer popupURef = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            // If the shop has no object for this subcategory, no arrow is drawn and any arrow
            // already showing stays.
            var subCatGameObject = popupURef.GetSubCategoryGameObject(stepInfo.subShopCategory);
            if (subCatGameObject != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(subCatGameObject.GetComponent<RectTransform>(), subCategoryArrowPosition,
                                                   stepInfo.uiArrowData.scale, 180f, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    private void ShowArrowOnBuildingCard(bool show)
    {
        if (show)
        {
            ShopInitializer popupURef = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            var buildTopImage = popupURef.GetBuildingGameObject(stepInfo.CameraTargetRotatableObjectTag);
            if (buildTopImage != null)
            {
                // The diah_build_plant_frame step uses its own offset and a -20 degree angle,
                // while every other building card uses itemArrowPosition at 90 degrees.
                if (stepInfo.StepTag == StepTag.diah_build_plant_frame)
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUIForScroll(buildTopImage.GetComponent<RectTransform>(), firstItemArrowPosition,
                                                       stepInfo.uiArrowData.scale, -20f, false, true, TutorialUIController_MBF.HandAnimType.point_down);
                }
                else
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUIForScroll(buildTopImage.GetComponent<RectTransform>(), itemArrowPosition,
                                                       stepInfo.uiArrowData.scale, 90f, false, true, TutorialUIController_MBF.HandAnimType.point_down);
                }
            }
        }
        else
        {
            HideUiIndicator();
        }
    }
}

/*
 * Guides the player inside the shop to a category button, or to a building's card in the newly
 * unlocked section. Opening the matching tab advances the set. Closing the shop returns to the
 * drawer step, or ends a quest set when none is defined. Placing the target building jumps ahead.
 * Opening the matching newly unlocked card calls `StartCounting`, and this class supplies
 * `GetArrowDelay` and `ShowDelayedIndicator`, which place an arrow on the first child of the
 * most-popular-offer popup.
 */
using MyBeautyFactory;
using UnityEngine;

public class BlinkShopCategoryButtonStep : DelayedArrowTutorialStep
{
    /// <summary>
    /// Indexes into `PrevSteps`: the step to fall back to and the step to jump to once the building
    /// is placed.
    /// </summary>
    private const int BLINK_DRAWER_BUTTON = 0;
    private const int SKIP_TO_CONFIRM_BUILDING_STEP = 1;

    private readonly Vector2 arrowPosition = new Vector2(0f, -185f);
    private readonly Vector2 arrowNewlyUnlockedCardPosition = new Vector2(0f, 0f);
    private readonly Vector2 arrowNewlyUnlockedCardBuyPosition = new Vector2(130f, -245f);

    protected override void SubscribeToCompleteNotification()
    {
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnClosed += UIComponent_OnClose;
        NotificationCenter.Instance.ShopTabOpened.Notification += TabOpened_Notification;
        NotificationCenter.Instance.NewlyUnlockedCardOpened.Notification += NewlyUnlockedCardOpened_Notification;
        NotificationCenter.Instance.BuildingToMapAdded.Notification += BuildingToMapAdded_Notification;
    }

    /// <summary>
    /// Only placement of the step's own target triggers the jump; nothing happens if that entry is
    /// missing.
    /// </summary>
    private void BuildingToMapAdded_Notification(RotationNotificationEventArgs eventArgs)
    {
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            HospitalTutorialStep nextStep = GetPrevStep(SKIP_TO_CONFIRM_BUILDING_STEP);
            if (nextStep != null)
            {
                set.SetStep(nextStep);
            }
        }
    }

    /// <summary>
    /// Any opened card hides the arrow. The delayed arrow starts only for the matching card and
    /// never for the `mia_salon_treatment_section` tag.
    /// </summary>
    private void NewlyUnlockedCardOpened_Notification(RotationNotificationEventArgs eventArgs)
    {
        HideUiIndicator();

        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag && stepInfo.StepTag != StepTag.mia_salon_treatment_section)
        {
            StartCounting();
        }
    }

    void TabOpened_Notification(ShopTabOpenEventArgs eventArgs)
    {
        if (eventArgs.shopCategory == stepInfo.shopCategory)
        {
            set.SetNextStep();
        }
    }

    /// <summary>
    /// When there is no fallback step in a quest set, clearing `CurrentStep` first runs this step's
    /// `OnDestroy` and removes its handlers, and then the set is ended.
    /// </summary>
    void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            HospitalTutorialStep prevStep = GetPrevStep(BLINK_DRAWER_BUTTON);

            if (prevStep != null)
            {
                set.SetStep(prevStep);
            }
            else if (set is QuestTutorialSet)
            {
                set.CurrentStep = null;
                set.OnTutorialEnded();
            }
        }
        else if (panel == UiPanel.MostPopularOfferPopup)
        {
            // For this tag, closing the offer popup returns to the drawer step. Other tags put the
            // arrow back on the shop target.
            if(stepInfo.StepTag == StepTag.mia_salon_treatment_section)
            {
                HospitalTutorialStep prevStep = GetPrevStep(BLINK_DRAWER_BUTTON);

                if (prevStep != null)
                {
                    set.SetStep(prevStep);
                }
            }
            else
            {
                HideUiIndicator();
                ShowArrowAndButtonBlinking(true);
            }
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ShopScreen)
        {
            ShowArrowAndButtonBlinking(true);
        }
    }

    protected override void PostShowStep()
    {
        ShowArrowAndButtonBlinking(true);
    }

    /// <summary>
    /// The arrow is hidden and the handlers are removed before the base teardown.
    /// </summary>
    public override void OnDestroy()
    {
        ShowArrowAndButtonBlinking(false);
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClosed -= UIComponent_OnClose;
        NotificationCenter.Instance.NewlyUnlockedCardOpened.Notification -= NewlyUnlockedCardOpened_Notification;
        NotificationCenter.Instance.ShopTabOpened.Notification -= TabOpened_Notification;
        NotificationCenter.Instance.BuildingToMapAdded.Notification -= BuildingToMapAdded_Notification;
        base.OnDestroy();
    }

    /// <summary>
    /// The newly unlocked card is preferred when the definition asks for it and the card is found.
    /// Otherwise the category button is used, with its own offset and an angle of 180 instead of 0.
    /// If neither is found, no arrow is shown.
    /// </summary>
    void ShowArrowAndButtonBlinking(bool show)
    {
        if (show)
        {
            ShopInitializer shupInitializer = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            bool isForNewlyUnlocked = true;
            GameObject shopCategory = null;

            if (stepInfo.BuyFromNewlyUnlockedSection)
            {
                shopCategory = shupInitializer.GetBuildingGameObjectFromNewlyUnlockedSection(stepInfo.CameraTargetRotatableObjectTag);
            }

            if (shopCategory == null)
            {
                shopCategory = shupInitializer.GetCategoryGameObject(stepInfo.shopCategory);
                isForNewlyUnlocked = false;
            }

            if (shopCategory != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(shopCategory.GetComponent<RectTransform>(), isForNewlyUnlocked ? arrowNewlyUnlockedCardPosition : arrowPosition, stepInfo.uiArrowData.scale, isForNewlyUnlocked ? 0 : 180, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    protected override float GetArrowDelay()
    {
        return 0.05f;
    }

    /// <summary>
    /// Returns without an arrow when the popup reference is missing or the popup has no children;
    /// otherwise it uses the first child.
    /// </summary>
    protected override void ShowDelayedIndicator()
    {
        GameObject purchasableButtonGO = null;
        GameObject shopPanelGO = UIManager.onGetPanelReference(UiPanel.MostPopularOfferPopup);
        if (shopPanelGO == null)
        {
            return;
        }

        if (shopPanelGO.transform.childCount > 0)
        {
            purchasableButtonGO = shopPanelGO.transform.GetChild(0).gameObject;
        }

        if (purchasableButtonGO == null)
        {
            return;
        }

        TutorialUIController_MBF.Instance.ShowTutorialArrowUI(purchasableButtonGO.GetComponent<RectTransform>(),
            arrowNewlyUnlockedCardBuyPosition, stepInfo.uiArrowData.scale, -90f,
                TutorialUIController_MBF.HandAnimType.point_down);
    }
}

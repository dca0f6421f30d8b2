/*
 * Waits for the player to confirm the placement of the tagged rotatable object, counting toward
 * the set's input data when it has any. An arrow points at the rotate popup's accept button while
 * that popup is shown. Closing the step's panel sends the set back to an earlier step, or ends a
 * quest set.
 */
using System;
using UnityEngine;

public class ConfirmBuildingStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(90, -20);

    /// <summary>
    /// Passed to GetPrevStep to find the step the set returns to when the panel closes.
    /// </summary>
    private const int BLINK_DRAWER_BUTTON = 0;

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ConfirmBuilding.Notification += new NotificationCenter.Notifier<RotationNotificationEventArgs>.EventHandler(ConfirmBuilding_Notification);

        UIComponent.OnClosed += new Action<UiPanel>(UIComponent_OnClosed);
        UIComponent.OnShowed += new Action<UiPanel>(UIComponent_OnShowed);

        // For this tag camera input stays blocked for the whole step and is released in OnDestroy.
        if (stepInfo.StepTag == StepTag.massage_treatment_unwrap)
        {
            ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.RotateUI)
        {
            UpdateIndicator(true);
        }
    }

    private void UIComponent_OnClosed(UiPanel panel)
    {
        if (panel == stepInfo.panel)
        {         
            // The set goes back only while the remove-obstacle popup is not open; with no earlier
            // step, only a quest set is ended.
            HospitalTutorialStep prevStep = GetPrevStep(BLINK_DRAWER_BUTTON);
            if(prevStep != null)
            {
                GameObject removeObstaclePopup = UIManager.onGetPanelReference.Invoke(UiPanel.RemoveObstacleUI).gameObject;
                if (!removeObstaclePopup.activeSelf)
                {
                    set.SetStep(prevStep);
                }
            }
            else if (set is QuestTutorialSet)
            {
                set.CurrentStep = null;
                set.OnTutorialEnded();
            }
        }
    }

    private void ConfirmBuilding_Notification(RotationNotificationEventArgs eventArgs)
    {
        // Confirms of other objects are ignored. With input data, each confirm adds progress and
        // the step waits until IsCompleted; without data one confirm is enough.
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            BaseTutorialSet.InputData data = set.GetData();
            if (data != null)
            {
                data.AddProgress();
                if (!data.IsCompleted()) return;
            }

            // Unhooked before advancing so a panel closing as part of the confirm cannot send the
            // set back.
            UIComponent.OnClosed -= new Action<UiPanel>(UIComponent_OnClosed);
            set.SetNextStep();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        UpdateIndicator(false);

        NotificationCenter.Instance.ConfirmBuilding.Notification -= new NotificationCenter.Notifier<RotationNotificationEventArgs>.EventHandler(ConfirmBuilding_Notification);
        UIComponent.OnClosed -= new Action<UiPanel>(UIComponent_OnClosed);
        UIComponent.OnShowed -= new Action<UiPanel>(UIComponent_OnShowed);

        if (stepInfo.StepTag == StepTag.massage_treatment_unwrap)
        {
            ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
        }
    }

    private void UpdateIndicator(bool show)
    {
        if (show)
        {
            RotatePopup rotatePopup = UIManager.onGetPanelReference.Invoke(UiPanel.RotateUI).GetComponent<RotatePopup>();
            // The arrow angle is fixed here at -45 rather than read from the step's arrow data.
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(rotatePopup.acceptButton.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -45, TutorialUIController_MBF.HandAnimType.point_down);
        }
        else
        {
            HideUiIndicator();
        }
    }
}

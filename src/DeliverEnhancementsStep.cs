/*
 * Guides the player to drag enhancement products onto a client's treatment shelf, and advances
 * when the enhanced hover closes. On show, and each time an enhanced hover opens, it finds the
 * shelf inside the client card. It then points a swipe-down arrow at the offer matching the first
 * selected product still without a check mark. Starting a drag hides the arrow and ending one
 * re-evaluates, so the arrow moves to the next unfilled product or disappears once all are
 * checked.
 */
using System;
using UnityEngine;

using SmartUI;
using Hospital;

public class DeliverEnhancementsStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(10, -60);

    /// <summary>
    /// Found through the client card by SetScrolls; while it is null no arrow is shown.
    /// </summary>
    private MyBeautyFactory.EnhancedTreatmentShelfUI shelfUI;

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.HoverClosed.Notification += new NotificationCenter.Notifier<HoverNotificationEventArgs>.EventHandler(HoverClosed_Notification);
        NotificationCenter.Instance.HoverOpened.Notification += new NotificationCenter.Notifier<HoverNotificationEventArgs>.EventHandler(HoverOpened_Notification);
        NotificationCenter.Instance.DraggableEnhancementShowed.Notification += new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(DraggableEnhancementShowed_Notification);
        NotificationCenter.Instance.DraggableEnhancementClosed.Notification += new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(DraggableEnhancementClosed_Notification);
    }

    private void DraggableEnhancementClosed_Notification(BaseNotificationEventArgs eventArgs)
    {
        // After each drop the check marks may have changed, so the target is looked up again.
        CheckToShowDragAnimOrEndStep();
    }

    private void DraggableEnhancementShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        ShowDragAnim(false);
    }

    private void HoverOpened_Notification(HoverNotificationEventArgs eventArgs)
    {
        // Hovers of other types are ignored.
        if (eventArgs.HoverType == SimpleUI.HoverType.Enhanced)
        {
            OnHoverOpen();
        }
    }

    protected override void PostShowStep()
    {
        // Covers the case where the enhanced hover is already open when the step starts.
        OnHoverOpen();
    }

    private void OnHoverOpen()
    {
        // The shelf must be located first, because both lookups read from it.
        SetScrolls();
        CheckToShowDragAnimOrEndStep();
    }

    /// <summary>
    /// Shows the arrow only when an unchecked product exists and an offer view for it is found. In
    /// every other case the arrow is hidden, and completion is left to the hover closing.
    /// </summary>
    private void CheckToShowDragAnimOrEndStep()
    {
        MedicineDatabaseEntry med = GetNotFullfiledMedicine();
        if (med != null)
        {
            GameObject medicineObj = GetMedicineObjectToDrag(med);
            if (medicineObj != null)
            {
                ShowDragAnim(true, medicineObj);
                return;
            }
        }

        ShowDragAnim(false);
    }

    /// <summary>
    /// Returns the medicine of the first selected-product view whose check mark is off, in the
    /// order GetViews gives them; null when all are checked or no shelf is known.
    /// </summary>
    private MedicineDatabaseEntry GetNotFullfiledMedicine()
    {
        if (shelfUI == null)
        {
            return null;
        }

        var views = shelfUI.GetEnhancedShelfSelectedProductManager().GetViews();
        foreach (IItemViewHolder<MyBeautyFactory.EnhancedShelfSelectedProductData, MyBeautyFactory.EnhancedShelfSelectedProductUI> view in views)
        {
            MyBeautyFactory.EnhancedShelfSelectedProductData data = view.data;
            if (!data.isCheckMarkOn)
            {
                return data.Medicine;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches offers by the string form of their medicine reference and returns the first matching
    /// view's game object; null if no offer matches.
    /// </summary>
    private GameObject GetMedicineObjectToDrag(MedicineDatabaseEntry medInfo)
    {
        var views = shelfUI.GetShelfScrollManager().GetViews();
        foreach (IItemViewHolder<MyBeautyFactory.EnhancedShelfOfferData, MyBeautyFactory.EnhancedShelfOfferUI> view in views)
        {
            MyBeautyFactory.EnhancedShelfOfferData data = view.data;
            if (data.Medicine.GetMedicineRef().ToString().Equals(medInfo.GetMedicineRef().ToString()))
            {
                // The view holder is cast to Component to reach its GameObject.
                return ((Component)view).gameObject;
            }
        }

        return null;
    }

    private void ShowDragAnim(bool show, GameObject target = null)
    {

        if (show)
        {
            // target must be non-null when show is true; the only caller passing true has already
            // checked it.
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(target.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.swipe_down);
        }
        else
        {
            HideUiIndicator();
        }
    }

    private void SetScrolls()
    {
        MyBeautyFactory.ClientCardV3UI panel = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3UI>();

        // When the card has no such component, shelfUI keeps whatever it held before.
        if (panel == null)
        {
            return;
        }

        MyBeautyFactory.CCV3TreatmentInfoPanelController info = panel.GetTreatmentInfoPanel();
        
        shelfUI = info.gameObject.GetComponentInChildren<MyBeautyFactory.EnhancedTreatmentShelfUI>();
    }

    private void HoverClosed_Notification(HoverNotificationEventArgs eventArgs)
    {
        // Closing the enhanced hover ends the step whether or not every product was delivered.
        if (eventArgs.HoverType == SimpleUI.HoverType.Enhanced)
        {
            set.SetNextStep();
        }
    }

    public override void OnDestroy()
    {
        NotificationCenter.Instance.HoverClosed.Notification -= new NotificationCenter.Notifier<HoverNotificationEventArgs>.EventHandler(HoverClosed_Notification);
        NotificationCenter.Instance.HoverOpened.Notification -= new NotificationCenter.Notifier<HoverNotificationEventArgs>.EventHandler(HoverOpened_Notification);
        NotificationCenter.Instance.DraggableEnhancementShowed.Notification -= new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(DraggableEnhancementShowed_Notification);
        NotificationCenter.Instance.DraggableEnhancementClosed.Notification -= new NotificationCenter.Notifier<BaseNotificationEventArgs>.EventHandler(DraggableEnhancementClosed_Notification);
        ShowDragAnim(false);
        base.OnDestroy();
    }
}

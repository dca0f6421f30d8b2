/*
 * Holds a tutorial step whose condition, for the one step tag it checks, is met when the market
 * screen closes while no visit is in progress or scheduled. When loaded from save with the market
 * screen not on the stack and no visit pending, the condition is met at once without waiting for a
 * close.
 */
using System;
using UnityEngine;

public class ConditionFullScreenPopupStep : BaseTutorialStep
{

    protected override void PostShowStep()
    {

    }

    public override void OnDestroy()
    {
        UIComponent.OnClosed -= new Action<UiPanel>(UIComponent_OnClosed);
        base.OnDestroy();
    }

    protected override void SubscribeToCompleteNotification()
    {
    }

    protected override void SubscribeToConditionNotification()
    {
        if (FromSave && stepInfo.StepTag == StepTag.level_7_ann_beautique_hint && !UIManager.isPanelOnStack.Invoke(UiPanel.MarketScreen) && !Hospital.VisitingController.Instance.IsVisiting && !Hospital.VisitingController.Instance.IsVisitingScheduled())
        {            
            SetConditionFulified();
        }
        else
        {
            UIComponent.OnClosed += new Action<UiPanel>(UIComponent_OnClosed);
        }
    }

    private void UIComponent_OnClosed(UiPanel panel)
    {
        // Other panels, other tags, or a visit in progress or scheduled leave the condition unmet
        // until a later close.
        if (stepInfo.StepTag == StepTag.level_7_ann_beautique_hint && panel == UiPanel.MarketScreen && !Hospital.VisitingController.Instance.IsVisiting && !Hospital.VisitingController.Instance.IsVisitingScheduled())
        {
            SetConditionFulified();
        }
    }

    /// <summary>
    /// Always true, so the condition subscription above is used.
    /// </summary>
    protected override bool HasCondition()
    {
        return true;
    }
}

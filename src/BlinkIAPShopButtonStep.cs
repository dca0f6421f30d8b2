/*
 * Points an arrow at the hard-currency panel in the HUD and advances the set as soon as the IAP
 * shop popup begins to show. After showing the arrow, `PostShowStep` also reinitializes the IAP
 * shop's modules. `OnDestroy` hides the arrow and removes the show handler.
 */
using MyBeautyFactory;
using UnityEngine;

public class BlinkIAPShopButtonStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(70f, -100f);

    protected override void SubscribeToCompleteNotification()
    {
        UIComponent.OnShow += UIComponent_OnShow;
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.IAPShopPopup)
        {
            set.SetNextStep();
        }
    }

    protected override void PostShowStep()
    {
        HUDPanelUI hUDPanelUI = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
        TutorialUIController_MBF.Instance.ShowTutorialArrowUI(hUDPanelUI.GetHardCurrencyPanel().GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
        IAPShopUI iapShoUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
        iapShoUI.ReInitializeModules();
    }

    public override void OnDestroy()
    {
        HideUiIndicator();
        base.OnDestroy();
        UIComponent.OnShow -= UIComponent_OnShow;
    }
}

/*
 * Opens the welcome popup when the step shows and advances the set the first time that popup
 * closes. The handler removes itself before advancing, and OnDestroy removes it again for a step
 * that ends another way.
 */
using MyBeautyFactory;

public class WelcomePopupStep : BaseTutorialStep {

    protected override void SubscribeToCompleteNotification() {
        UIComponent.OnClose += UIComponent_OnClose;
    }

    private void UIComponent_OnClose(UiPanel panel) {
        if (panel == UiPanel.WelcomePopup) {
            UIComponent.OnClose -= UIComponent_OnClose;
            set.SetNextStep();
        }
    }

    protected override void PostShowStep() {
        OpenWelcomePopup();
    }

    public override void OnDestroy() {
        base.OnDestroy();
        UIComponent.OnClose -= UIComponent_OnClose;
    }

    void OpenWelcomePopup() {
        UIManager.onShowPanel(UiPanel.WelcomePopup);
    }
}

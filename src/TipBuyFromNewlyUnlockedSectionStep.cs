/*
 * Guides the player to buy a building from the shop's newly unlocked section. When the shop screen
 * shows, or is already open at step start, an arrow points at the card for the building tagged in
 * the step info. Showing the most-popular-offer popup hides that arrow. Opening the matching newly
 * unlocked card starts a delay, after which an arrow points at the popup's first child. Closing
 * the popup brings back the card arrow, and closing the shop or opening a shop tab advances the
 * set.
 */
using MyBeautyFactory;
using UnityEngine;

public class TipBuyFromNewlyUnlockedSectionStep : DelayedArrowTutorialStep {

    /// <summary>
    /// Arrow offsets relative to the target RectTransform: no offset on the card, and a fixed
    /// offset with an extra -90f argument on the popup's buy target.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(0, 0);
    readonly Vector2 arrowNewlyUnlockedCardBuyPosition = new Vector2(130f, -245f);

    protected override void SubscribeToCompleteNotification() {
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClose += UIComponent_OnClose;

        NotificationCenter.Instance.ShopTabOpened.Notification += ShopTabOpened_Notification;
        NotificationCenter.Instance.NewlyUnlockedCardOpened.Notification += NewlyUnlockedCardOpened_Notification;
    }

    private void NewlyUnlockedCardOpened_Notification(RotationNotificationEventArgs eventArgs) {
        HideUiIndicator();
        // Any opened card hides the current arrow, but only the card matching this step's target
        // tag starts the delayed buy arrow.
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag) {
            StartCounting();
        }
    }

    private void UIComponent_OnShow(UiPanel panel) {
        if (panel == UiPanel.MostPopularOfferPopup) {
            ShowArrowOnCard(false);
        }
    }

    private void ShopTabOpened_Notification(ShopTabOpenEventArgs eventArgs) {
        set.SetNextStep();
    }

    /// <summary>
    /// Covers a shop that is already active when the step shows, since its OnShowed event has
    /// already fired.
    /// </summary>
    protected override void PostShowStep() {
        MyBeautyFactory.ShopInitializer init = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
        if (init.gameObject.activeSelf) {
            UIComponent_OnShowed(UiPanel.ShopScreen);
        }
    }

    private void UIComponent_OnClose(UiPanel panel) {
        if (panel == UiPanel.ShopScreen) {
            set.SetNextStep();
        } else if (panel == UiPanel.MostPopularOfferPopup) {
            HideUiIndicator();
            ShowArrowOnCard(true);
        }
    }

    private void UIComponent_OnShowed(UiPanel panel) {
        if (panel == UiPanel.ShopScreen) {
            ShowArrowOnCard(true);
        }
    }

    void ShowArrowOnCard(bool show) {
        if (show) {
            ShopInitializer shopInitializer = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            GameObject o = shopInitializer.GetBuildingGameObjectFromNewlyUnlockedSection(GetBuilldingTag());
            // A null result means the section has no such building, and then no arrow is shown.
            if (o != null) {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(o.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale);
            }

        } else {
            HideUiIndicator();
        }
    }

    string GetBuilldingTag() {
        return stepInfo.CameraTargetRotatableObjectTag;
    }

    public override void OnDestroy() {
        ShowArrowOnCard(false);

        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClose -= UIComponent_OnClose;

        NotificationCenter.Instance.ShopTabOpened.Notification -= ShopTabOpened_Notification;
        NotificationCenter.Instance.NewlyUnlockedCardOpened.Notification -= NewlyUnlockedCardOpened_Notification;

        base.OnDestroy();
    }

    protected override void ShowDelayedIndicator() {
        GameObject toBuyButton = null;
        GameObject panel = UIManager.onGetPanelReference(UiPanel.MostPopularOfferPopup);

        if (panel == null) {
            return;
        }

        // The buy target is the popup's first child. A missing panel or a panel with no children
        // shows no arrow.
        if (panel.transform.childCount > 0) {
            toBuyButton = panel.transform.GetChild(0).gameObject;
        }

        if (toBuyButton == null) {
            return;
        }

        TutorialUIController_MBF.Instance.ShowTutorialArrowUI(toBuyButton.GetComponent<RectTransform>(), arrowNewlyUnlockedCardBuyPosition, stepInfo.uiArrowData.scale, -90f);
    }

}

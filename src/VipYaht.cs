/*
 * Static interactable that, when clicked outside visiting mode, opens the locked-feature popup for
 * the vip feature.
 */
using MireTra;
using UnityEngine.Events;
using MyBeautyFactory;

public class VipYaht : StaticInteractableObject {
    public VipYaht() {}

    public override LockedFeature GetLockedFeatureType() {
        return LockedFeature.vip; 
    }

    public override void OnClick() {
        // Clicks while visiting do nothing.
        if (!Hospital.VisitingController.Instance.IsVisiting) {
            // The popup is initialized with the vip feature and UNLOCK_LEVEL before the panel is
            // shown.
            UIManager.onGetPanelReference.Invoke(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().Initialize(GetLockedFeatureType(), UNLOCK_LEVEL);
            UIManager.onShowPanel.Invoke(UiPanel.LockedFeature);
            SoundsController.Instance.PlayAddResourceInProdiction();
        }
    }

    protected override UnityAction SetOnClickAction() {
        // Returns a no-op action.
        return delegate{};
    }
}

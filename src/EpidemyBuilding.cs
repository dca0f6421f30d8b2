/*
 * Represents the global event building as a static interactable whose click only explains its
 * lock. Outside a visit, a click fills the locked-feature popup with the globalEvent feature and
 * the unlock level, shows that popup and plays a sound.
 */
using UnityEngine.Events;
using MyBeautyFactory;
using MireTra;

public class EpidemyBuilding : StaticInteractableObject
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void OnClick()
    {
        if (!Hospital.VisitingController.Instance.IsVisiting)
        {
            // The popup is initialized before onShowPanel, so it holds this feature's data when it
            // appears.
            UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().Initialize(GetLockedFeatureType(), base.UNLOCK_LEVEL);
            UIManager.onShowPanel(UiPanel.LockedFeature);
            SoundsController.Instance.PlayAddResourceInProdiction();
        }
    }

    public override MyBeautyFactory.LockedFeature GetLockedFeatureType()
    {
        return LockedFeature.globalEvent;
    }

    protected override UnityEngine.Events.UnityAction SetOnClickAction()
    {
        UnityEngine.Events.UnityAction unityAction = new UnityEngine.Events.UnityAction(() =>
        {
        });

        return unityAction;
    }
}

/*
 * Represents the clay zone as a static interactable: initializing shows the view for its current
 * unlock status, and unpacking starts the mineral clay quest tutorial. Its own click action has an
 * empty body.
 */
using UnityEngine.Events;
using MyBeautyFactory;

public class ClayExtraction : StaticInteractableObject
{
    public override void Initialize()
    {
        base.Initialize();
        this.SetFeatureView(GetStatus());
    }

    public override MyBeautyFactory.LockedFeature GetLockedFeatureType()
    {
        return LockedFeature.clayZone;
    }

    protected override void PostUnpack()
    {
        TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.MineralClay);
    }

    protected override UnityEngine.Events.UnityAction SetOnClickAction()
    {
        UnityEngine.Events.UnityAction unityAction = new UnityEngine.Events.UnityAction(() =>
        {
        });

        return unityAction;
    }
}

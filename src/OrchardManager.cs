/*
 * Ties the orchard to its locked-feature type, sets the feature view from its status on
 * initialization, and starts the orchard tutorial after unpacking.
 */
using UnityEngine.Events;

public class OrchardManager : StaticInteractableObject
{
    public override MyBeautyFactory.LockedFeature GetLockedFeatureType()
    {
        return MyBeautyFactory.LockedFeature.orchard;
    }
    
    public override void Initialize()
    {
        base.Initialize();
        SetFeatureView(GetStatus());
    }

    protected override void PostUnpack()
    {
        TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.Orchard);
    }
    
    protected override UnityAction SetOnClickAction()
    {
        // The returned click action does nothing.
        return () =>
        {
            return;
        };
    }
}

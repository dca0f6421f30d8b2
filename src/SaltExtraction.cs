/*
 * Salt zone feature object that, after base initialization, shows the view for its current status
 * and gives an empty click action.
 */
using UnityEngine;
using Hospital;
using MyBeautyFactory;
using UnityEngine.Events;
using UnityEngine.UI;

public class SaltExtraction : StaticInteractableObject
{
    private static UnityAction enp;

    public override void Initialize()
    {
        base.Initialize();

        SetFeatureView(GetStatus());
    }

    public override LockedFeature GetLockedFeatureType() { return LockedFeature.saltZone; }

    protected override UnityAction SetOnClickAction()
    {
        // A non-null action that does nothing.
        return () =>
        {

        };
    }

}

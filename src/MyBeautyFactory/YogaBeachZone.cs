/*
 * A static interactable for the yoga beach feature. Outside visiting, a click opens the
 * locked-feature popup for LockedFeature.yogaBeach at UNLOCK_LEVEL, with no confirm callback, and
 * plays the resource sound. The base class's status checks, resource payment and countdown are not
 * run from a click.
 */
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;
using MireTra;

namespace MyBeautyFactory
{
    public class YogaBeachZone : StaticInteractableObject
    {
        public YogaBeachZone()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override LockedFeature GetLockedFeatureType()
        {
            return LockedFeature.yogaBeach;
        }

        public override void OnClick()
        {
            if (!Hospital.VisitingController.Instance.IsVisiting)
            {
                UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().Initialize(GetLockedFeatureType(), UNLOCK_LEVEL, null, false);
                UIManager.onShowPanel(UiPanel.LockedFeature);
                SoundsController.Instance.PlayAddResourceInProdiction();
            }
        }

        /// <summary>
        /// A no-op; the overridden OnClick never invokes the cached click action.
        /// </summary>
        protected override UnityAction SetOnClickAction()
        {
            return () =>
            {
            };
        }

    }
}

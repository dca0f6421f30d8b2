/*
 * Represents the university building as a static interactable whose click only explains its lock.
 * Outside a visit, a click shows the locked-feature popup for the university feature with the
 * unlock level and plays a sound.
 */
using UnityEngine.Events;
using MyBeautyFactory;
using MireTra;

namespace MyBeautyFactory
{
    public class BeautyUniversity : StaticInteractableObject
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override MyBeautyFactory.LockedFeature GetLockedFeatureType()
        {
            return LockedFeature.university;
        }

        /// <summary>
        /// The popup appears even if the feature is unlocked, since this override checks no status.
        /// </summary>
        public override void OnClick()
        {
            if (!Hospital.VisitingController.Instance.IsVisiting)
            {
                UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().Initialize(GetLockedFeatureType(), base.UNLOCK_LEVEL);
                UIManager.onShowPanel(UiPanel.LockedFeature);
                SoundsController.Instance.PlayAddResourceInProdiction();
            }
        }

        protected override UnityEngine.Events.UnityAction SetOnClickAction()
        {
            UnityEngine.Events.UnityAction unityAction = new UnityEngine.Events.UnityAction(() =>
            {
            });

            return unityAction;
        }
    }
}

/*
 * Maps a locked feature to the fog that covers it and forwards state changes to that fog. Only the
 * bridge feature has fog here; any other feature value is ignored. On load the fog state follows
 * the feature's unlock status, and destroying the controller also stops the fog's fade.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class FogController : MonoBehaviour
    {
        [SerializeField]
        private Fog fieldFog;

        public void Initialize()
        {
            // Initialization covers only the bridge fog.
            SetFogStateOnLoad(LockedFeature.bridge);
        }

        //Встановлюємо поточний стан туману задежно від фічі
        public void SetFogStateOnLoad(LockedFeature feature)
        {
            Fog.FogState fogState = Fog.FogState.Default;
            // An unlocked feature gets Deative and every other status gets Active, so the Default
            // starting value is always overwritten.
            if (ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(feature) == UnlockableData.FeatureStatus.unlocked)
            {
                fogState = Fog.FogState.Deative;
            }
            else
            {
                fogState = Fog.FogState.Active;
            }
            switch (feature)
            {
                case LockedFeature.bridge:
                    fieldFog.SetFogStateOnLoad(fogState);
                    break;
            }
        }

        //Встановлюємо потрібний стан туману задежно від фічі
        public void SetFogState(LockedFeature feature, Fog.FogState fogState)
        {
            switch (feature)
            {
                case LockedFeature.bridge:
                    // This reuses the load setter, so it also kills any running fade before
                    // applying the state.
                    fieldFog.SetFogStateOnLoad(fogState);
                    break;
            }
        }

        //Включаємо анімацію поступового зникнення туману задежно від фічі
        public void SetFogFadeOut(LockedFeature feature)
        {
            switch (feature)
            {
                case LockedFeature.bridge:
                    // Starts the fade directly; the fog's stored state is not changed first.
                    fieldFog.SetFogFadeOut();
                    break;
            }
        }

        public void OnDestroy()
        {
            // If the fog is destroyed later, its own OnDestroy finds the handle already cleared
            // and does nothing more.
            fieldFog.OnDestroy();
        }
    }
}

/*
 * Controls a fog overlay by writing shader parameters onto the shared materials of its sprites.
 * Loading in the Active state writes the serialized defaults, and any other state only sets the
 * noise threshold to 1. The fade-out coroutine raises the threshold and alpha in small steps every
 * 0.01 seconds until the threshold reaches 1. Loading a state or destroying the component kills a
 * tracked fade.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace MyBeautyFactory
{
    public class Fog : MonoBehaviour
    {
        public enum FogState
        {
            Default,
            Active,
            Deative
        }

        [SerializeField]
        private SpriteRenderer[] fogSprites;

        /// <summary>
        /// Handle of the tracked fade, kept so it can be killed; it is null when no fade is
        /// tracked.
        /// </summary>
        private IEnumerator<float> fadeCoroutine;

        /// <summary>
        /// These defaults are the Active-state values, and the fade-out starts from
        /// defaultIntensity and defaultAlpha.
        /// </summary>
        [SerializeField]
        private float defaultIntensity = 0.345f;
        [SerializeField]
        private float defaultBrightness = 2.4f;
        [SerializeField]
        private float defaultAlpha = 0.162f;
        [SerializeField]
        private float defaultCloudSpeed = 0.5f;
        [SerializeField]
        private float defaultColorNoiseClamp = 0.44f;
        /// <summary>
        /// Amount added to the threshold and alpha on each fade tick. Example: going from 0.345 to
        /// 1 at 0.005 per step takes about 131 steps, each waiting at least 0.01 seconds and one
        /// frame.
        /// </summary>
        [SerializeField]
        private float fadeSpeed = 0.005f;

        public void SetFogStateOnLoad(FogState fogState)
        {
            StopFadeCoroutine();
            if (fogState == FogState.Active)
            {
                if (fogSprites != null && fogSprites.Length > 0)
                {
                    for (int i = 0; i < fogSprites.Length; i++)
                    {
                        // sharedMaterial is the material asset used by every renderer that
                        // references it, so these values reach all of them, not only this object.
                        fogSprites[i].sharedMaterial.SetFloat("_NoiseThreshold", defaultIntensity);
                        fogSprites[i].sharedMaterial.SetFloat("_Brightness", defaultBrightness);
                        fogSprites[i].sharedMaterial.SetFloat("_Alpha", defaultAlpha);
                        fogSprites[i].sharedMaterial.SetFloat("_CloudSpeed", defaultCloudSpeed);
                        fogSprites[i].sharedMaterial.SetFloat("_ColorNoiseClamp", defaultColorNoiseClamp);
                    }
                }
            }
            else
            {
                if (fogSprites != null && fogSprites.Length > 0)
                {
                    for (int i = 0; i < fogSprites.Length; i++)
                    {
                        // Default and Deative both end up here. Only the threshold changes; every
                        // other parameter keeps its last written value.
                        fogSprites[i].sharedMaterial.SetFloat("_NoiseThreshold", 1.0f);
                    }
                }
            }
        }

        public void SetFogFadeOut()
        {
            // The handle is stored so StopFadeCoroutine can kill this fade later.
            fadeCoroutine = Timing.RunCoroutine(FogFadeOut());
        }

        /// <summary>
        /// Public so FogController can call it from its own OnDestroy.
        /// </summary>
        public void OnDestroy()
        {
            StopFadeCoroutine();
        }

        private void StopFadeCoroutine()
        {
            if (fadeCoroutine != null)
            {
                Timing.KillCoroutine(fadeCoroutine);
                fadeCoroutine = null;
            }
        }

        private IEnumerator<float> FogFadeOut()
        {
            float valStart = defaultIntensity;
            float currentFogSpeed = defaultCloudSpeed;
            float currentFogAlpha = defaultAlpha;
            // Values are written before each step, so the last threshold written is just below 1,
            // and the loop exits without writing 1. Alpha rises by the same step, from 0.162 to
            // roughly 0.82.
            while (valStart < 1)
            {
                if (fogSprites != null && fogSprites.Length > 0)
                {
                    for (int i = 0; i < fogSprites.Length; i++)
                    {
                        fogSprites[i].sharedMaterial.SetFloat("_NoiseThreshold", valStart);
                        fogSprites[i].sharedMaterial.SetFloat("_Alpha", currentFogAlpha);
                    }
                }
                valStart += fadeSpeed;
                currentFogSpeed += fadeSpeed / 10;
                currentFogAlpha += fadeSpeed;
                yield return Timing.WaitForSeconds(0.01f);
            }
        }
    }
}

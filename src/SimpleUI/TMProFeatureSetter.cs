/*
 * The base component for effects applied to a sibling TextMeshProUGUI. Subclasses implement
 * SetFeature, which runs once in Awake and again, deferred, after an enable or a language change.
 * A language change marks the setter for refresh and, if the object is active, starts the deferred
 * pass at once; otherwise the next OnEnable starts it. Each deferred pass waits for the end of the
 * frame, reapplies the feature, waits a frame, turns the text component off and on, clears the
 * refresh flag and raises the shared callback. Each setter runs at most one pass at a time.
 */
using UnityEngine;

namespace SimpleUI
{
    [RequireComponent(typeof(TMPro.TextMeshProUGUI))]
    public abstract class TMProFeatureSetter : MonoBehaviour
    {
        /// <summary>
        /// This is static, so every setter of every subclass raises the same callback.
        /// </summary>
        public static UnityEngine.Events.UnityAction onFeatureSet = null;
        protected TMPro.TextMeshProUGUI target;
        protected abstract void SetFeature();
        private Coroutine setFeatureCoroutine = null;
        /// <summary>
        /// The flag starts true, so the first OnEnable after Awake also reapplies the feature.
        /// </summary>
        private bool refreshOnEnable = true;
        
        private void Awake()
        {
            target = GetComponent<TMPro.TextMeshProUGUI>();
            SetFeature();
            I2.Loc.LocalizationManager.OnLocalizeEvent += SetRefreshOnEnable;
            I2.Loc.LocalizationManager.OnLocalizeEvent += SetFeatureIfEnabled;
        }
        
        private void OnEnable()
        {
            if (refreshOnEnable)
            {
                StartSetFeatureCoroutine(SetFeatureCoroutine());
            }
        }
        
        private void OnDestroy()
        {
            I2.Loc.LocalizationManager.OnLocalizeEvent -= SetRefreshOnEnable;
            I2.Loc.LocalizationManager.OnLocalizeEvent -= SetFeatureIfEnabled;
        }
        
        private void StopSetFeatureCoroutine()
        {
            if (setFeatureCoroutine != null)
            {
                StopCoroutine(setFeatureCoroutine);
                setFeatureCoroutine = null;
            }
        }
        
        private void StartSetFeatureCoroutine(System.Collections.IEnumerator coroutineToStart)
        {
            // The pending pass is stopped first, so a burst of events leaves only the latest pass
            // running.
            StopSetFeatureCoroutine();
            setFeatureCoroutine = StartCoroutine(coroutineToStart);
        }
        
        private void SetRefreshOnEnable()
        {
            refreshOnEnable = true;
        }
        
        private void SetFeatureIfEnabled()
        {
            if (target.gameObject.activeInHierarchy)
            {
                StartSetFeatureCoroutine(SetFeatureIfEnabledCoroutine());
            }
        }
        
        private System.Collections.IEnumerator SetFeatureCoroutine()
        {
            yield return new WaitForEndOfFrame();
            SetFeature();
            yield return null;

            // Turning the component off and on makes the text run its disable and enable path
            // again after the feature is written.
            target.enabled = false;
            target.enabled = true;
            refreshOnEnable = false;
            onFeatureSet?.Invoke();
        }
        
        private System.Collections.IEnumerator SetFeatureIfEnabledCoroutine()
        {
            yield return new WaitForEndOfFrame();
            SetFeature();
            yield return null;

            target.enabled = false;
            target.enabled = true;
            refreshOnEnable = false;
            onFeatureSet?.Invoke();
        }
    }
}

// Stand-in for I2.Loc.Localize (I2 Localization): shows the translation of its term in the text component on its GameObject.
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;
        public string mTermSecondary = string.Empty;
        // The language its term was last shown in (I2's LastLocalizedLanguage): enabling it again in that language leaves its text.
        [System.NonSerialized] string localizedIn;

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        /// <summary>Sets the term (and the secondary term when given; empty ones keep the old) and shows the translation.</summary>
        public void SetTerm(string primary, string secondary = null)
        {
            if (!string.IsNullOrEmpty(primary)) mTerm = primary;
            if (!string.IsNullOrEmpty(secondary)) mTermSecondary = secondary;
            OnLocalize(true);
        }

        /// <summary>Writes the translation of the term, with this object's parameters filled in, into its text component.</summary>
        public bool OnLocalize(bool Force = false)
        {
            if (string.IsNullOrEmpty(mTerm) || gameObject == null) return false;
            if (!Force && localizedIn == LocalizationManager.CurrentLanguage) return false;
            localizedIn = LocalizationManager.CurrentLanguage;
            string translation = LocalizationManager.GetTermTranslation(mTerm);
            LocalizationParamsManager parameters = GetComponent<LocalizationParamsManager>();
            if (parameters != null)
            {
                translation = parameters.ApplyParameters(translation);
            }
            TMPro.TMP_Text label = GetComponent<TMPro.TMP_Text>();
            if (label == null) return false;
            label.text = translation;
            return true;
        }

        void OnEnable()
        {
            LocalizationManager.Register(this);
            OnLocalize();
        }

        void OnDisable()
        {
            LocalizationManager.Unregister(this);
        }

        void OnDestroy()
        {
            LocalizationManager.Unregister(this);
        }
    }
}

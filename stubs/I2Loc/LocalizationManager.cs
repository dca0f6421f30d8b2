// Stand-in for I2.Loc.LocalizationManager (I2 Localization): terms per language in memory, the current language (kept in PlayerPrefs between runs, as I2 keeps it) and its change event.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    public static class LocalizationManager
    {
        static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
        static readonly List<Localize> liveLocalizers = new List<Localize>();
        const string LanguageKey = "I2 Language";

        /// <summary>The device's language, which the game shows until a language is chosen (I2 takes it from Unity); a test may set it.</summary>
        public static string DeviceLanguage = "English";

        /// <summary>Raised after every live Localize was refreshed for a new language or new terms.</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get { return PlayerPrefs.GetString(LanguageKey, DeviceLanguage); }
            set
            {
                if (string.IsNullOrEmpty(value) || value == CurrentLanguage) return;
                PlayerPrefs.SetString(LanguageKey, value);
                LocalizeAll();
            }
        }

        /// <summary>Adds (or replaces) the translations of the given terms for a language.</summary>
        public static void AddTerms(string language, IDictionary<string, string> terms)
        {
            Dictionary<string, string> table;
            if (!languages.TryGetValue(language, out table))
            {
                table = new Dictionary<string, string>();
                languages[language] = table;
            }
            foreach (KeyValuePair<string, string> term in terms)
            {
                table[term.Key] = term.Value;
            }
            if (language == CurrentLanguage)
            {
                LocalizeAll();
            }
        }

        /// <summary>The translation of a term in the current language, or the term itself when none is loaded.</summary>
        public static string GetTermTranslation(string Term)
        {
            if (string.IsNullOrEmpty(Term)) return Term;
            Dictionary<string, string> table;
            string translation;
            if (languages.TryGetValue(CurrentLanguage, out table) && table.TryGetValue(Term, out translation) && !string.IsNullOrEmpty(translation))
            {
                return translation;
            }
            return Term;
        }

        internal static void Register(Localize localize)
        {
            if (!liveLocalizers.Contains(localize)) liveLocalizers.Add(localize);
        }

        internal static void Unregister(Localize localize)
        {
            liveLocalizers.Remove(localize);
        }

        static void LocalizeAll()
        {
            foreach (Localize localize in liveLocalizers.ToArray())
            {
                if (localize == null)
                {
                    liveLocalizers.Remove(localize);
                    continue;
                }
                localize.OnLocalize(true);
            }
            OnLocalizeCallback handler = OnLocalizeEvent;
            if (handler != null) handler();
        }
    }
}

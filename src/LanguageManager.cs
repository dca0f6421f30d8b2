/*
 * Keeps a single language manager alive across scene loads and switches the game language only to
 * names in a fixed list. ApplyLanguage checks the name, stores it on the SetLanguage component and
 * applies it, then can reopen the settings screen on its languages tab.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.SceneManagement;
using MyBeautyFactory;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;
    public SetLanguage Settings;

    private string[] availableLanguages = new string[] {
        "Portuguese",
        "Chinese simplified",
        "English",
        "French",
        "German",
        "Italian",
        "Japanese",
        "Korean",
        "Russian",
        "Spanish",
        "Thai",
        "Turkish"
    };

    private void Awake()
    {
        // The first manager persists across scene loads; any later copy destroys its own object.
        if(instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LanguageChanged()
    {
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            // Only in MainScene does a language change reopen the settings panel.
            SettingsPopupInitializer popup = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
            UIManager.onShowPanel(UiPanel.SettingsScreen);
            popup.Initialize(SettingsTab.languages);
        }
    }

    bool IsLanguageAvailable(string language)
    {
        for (int i = 0; i < availableLanguages.Length; i++)
        {
            // The comparison is exact and case-sensitive, so "english" fails and ApplyLanguage
            // does nothing.
            if(language == availableLanguages[i])
            {
                return true;
            }
        }

        return false;
    }

    public void ApplyLanguage(string language, bool updateTranslation = true)
    {        
        if (!IsLanguageAvailable(language)) return;

        Settings._Language = language;
        Settings.ApplyLanguage();

        // Passing false applies the language without touching the settings popup.
        if (updateTranslation)
        {
            instance.LanguageChanged();
        }
    }
}

/*
 * Defines a ScriptableObject asset, created from the asset menu, that holds one language entry
 * with a name, a label and a flag sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LanguageReferences", menuName = "LanguageReferences")]
public class LanguageReferences : ScriptableObject
{
    [System.Serializable]
    public struct LanguageRef
    {
        public string languageName;
        public string languageLabel;
        public Sprite countryFlag;
    }

    [SerializeField]
    public LanguageRef languageReferences;
}

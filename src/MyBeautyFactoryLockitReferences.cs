/*
 * Holds a serialized asset of I2 Localization term keys for social screens, each chosen in the
 * inspector through a term popup.
 */
using UnityEngine;
using I2.Loc;

[CreateAssetMenu(fileName = "MyBeautyFactoryLockitReferences", menuName = "LockitReferences", order = 1)]
public class MyBeautyFactoryLockitReferences : ScriptableObject
{
    [System.Serializable]
    public class SocialLockitTerms
    {
        /// <summary>
        /// Every term starts as "-" until one is picked.
        /// </summary>
        [TermsPopup] public string addFriends = "-";
        [TermsPopup] public string facebookConnect = "-";
        [TermsPopup] public string friends = "-";
        [TermsPopup] public string mailbox = "-";
    }

    public SocialLockitTerms socialLockitTerms;
}

/*
 * Asset, created from the editor menu, that lists localization keys per no-connection popup type.
 * Both lookups scan the list in order and return the key from the first entry whose type matches.
 * Duplicate types therefore resolve to the earliest entry, and a type with no entry returns
 * string.Empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NoInternetPopupTitleAndBodyLocalizationMaper", menuName = "NoInternetPopupTitleAndBodyLocalizationMaper")]
public class NoInternetPopupTitleAndBodyLocalizationMaper : ScriptableObject
{
    public List<NoInternetPopupTitleAndBodyLocalization> localizations;

    public string GetLocalizationTitleKeyForPopupType(MyBeautyFactory.NoInternetConnectionPoupType popupType)
    {
        for (int i = 0; i < localizations.Count; i++)
        {
            if (localizations[i].noInternetConnectionPoupType == popupType)
            {
                return localizations[i].TitleLocalizationKey;
            }
        }
        
        return string.Empty;
    }

    public string GetLocalizationBodyKeyForPopupType(MyBeautyFactory.NoInternetConnectionPoupType popupType)
    {
        for (int i = 0; i < localizations.Count; i++)
        {
            if (localizations[i].noInternetConnectionPoupType == popupType)
            {
                return localizations[i].BodyLocalizationKey;
            }
        }
        
        return string.Empty;
    }
}

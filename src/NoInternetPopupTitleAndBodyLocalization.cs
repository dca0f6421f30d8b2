/*
 * Serializable entry mapping a no-connection popup type to the localization keys for its title and
 * body.
 */
using System;
using I2.Loc;

[Serializable]
public struct NoInternetPopupTitleAndBodyLocalization
{
    public MyBeautyFactory.NoInternetConnectionPoupType noInternetConnectionPoupType;
    [TermsPopup]
    public string TitleLocalizationKey;
    [TermsPopup]
    public string BodyLocalizationKey;
}

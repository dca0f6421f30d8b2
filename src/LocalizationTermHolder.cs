/*
 * Maps service tiers to localization term keys stored in a ScriptableObject asset, which also
 * holds single term fields for currencies and gifts. Tier 0 means no service name, and each tier
 * from 1 up reads the two arrays one place lower.
 */
using UnityEngine;
using I2.Loc;

public class LocalizationTermHolder : ScriptableObject
{
    /// <summary>
    /// TermsPopup lets each of these strings be picked from I2 Localization's term list in the
    /// inspector.
    /// </summary>
    [TermsPopup]
    public string Coin;
    [TermsPopup]
    public string CoinDescription;
    [TermsPopup]
    public string Diamond;
    [TermsPopup]
    public string DiamondDescription;
    [TermsPopup]
    public string Voucher;
    [TermsPopup]
    public string VoucherDescription;
    [TermsPopup]
    public string Experience;
    [TermsPopup]
    public string ExperienceDescription;
    [TermsPopup]
    public string GiftBigName;
    [TermsPopup]
    public string GiftMediumName;
    [TermsPopup]
    public string GuestAlreadyInTreatmentRoom;
    [TermsPopup]
    public string OnPatientForTratment;
    [TermsPopup]
    public string[] ServicesNameBody;
    [TermsPopup]
    public string[] ServicesNameTitle;

    /// <summary>
    /// Tier 3 reads ServicesNameTitle[2]. Tier 0 returns an empty string without logging, while a
    /// tier past the end of the array logs an error and also returns empty.
    /// </summary>
    public string GetServiceNameTitleForTier(int tierNumber)
    {
        if (tierNumber == 0)
        {
            return string.Empty;
        }
        else
        {
            int listIndex = tierNumber - 1;
            if(listIndex < ServicesNameTitle.Length)
            {
                return ServicesNameTitle[listIndex];
            }
            else
            {
                Debug.LogError("Returning empty string because list is shorter than index");
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses the same tier-to-index mapping as the title method, applied to ServicesNameBody, so a
    /// tier's title and body sit at the same index of their two arrays.
    /// </summary>
    public string GetServiceNameBodyForTier(int tierNumber)
    {
        if (tierNumber == 0)
        {
            return string.Empty;
        }
        else
        {
            int listIndex = tierNumber - 1;
            if (listIndex < ServicesNameBody.Length)
            {
                return ServicesNameBody[listIndex];
            }
            else
            {
                Debug.LogError("Returning empty string because list is shorter than index");
                return string.Empty;
            }
        }
    }
}

/*
 * Plain data for the Facebook login popup: four button click actions, a currency sprite and a
 * diamond reward amount, filled in by the popup initializer.
 */
using UnityEngine;
using UnityEngine.Events;

public class LoginToFacebookPopupData
{
    #region Fields

    public UnityAction CloseButtonOnClickAction;

    public Sprite CurrencySprite;

    public int DiamondRewardForLoggingToFacebook;

    public UnityAction DontShowAgainButtonOnClickAction;

    public UnityAction LoginToFacebokButtonOnClickAction;

    public UnityAction NotNowButtonOnClickAction;

    #endregion
}

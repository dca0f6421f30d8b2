using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The boutique: the player's market stall. Once unlocked a tap opens the market. One offer at a
/// time may be advertised for free; after that the next free advert comes when the cooldown is
/// over, or at once for its speed-up price in diamonds. The moment of the next free advert is
/// kept in the player's prefs, so the cooldown runs on while the game is closed.
/// </summary>
public class Pharmacy : StaticInteractableObject
{
    private const string NEXT_FREE_AD_KEY = "Pharmacy.NextFreeAdTime";

    /// <summary>
    /// Seconds between two free adverts (set in the scene).
    /// </summary>
    [SerializeField]
    private int advertCooldownSeconds = 300;

    /// <summary>
    /// Diamonds it costs to take an offer off the stall (set in the scene).
    /// </summary>
    [SerializeField]
    private int deleteOfferCost = 1;

    [SerializeField]
    private GameObject beutiqueOnObject;

    public int DeleteOfferCost
    {
        get { return deleteOfferCost; }
    }

    /// <summary>
    /// Seconds until the next free advert; 0 when one is free now.
    /// </summary>
    public float TimeTillFreeAd
    {
        get
        {
            long nextFree = long.Parse(PlayerPrefs.GetString(NEXT_FREE_AD_KEY, "0"));
            return Mathf.Max(0, nextFree - ServerTime.getTime());
        }
    }

    /// <summary>
    /// Diamonds it costs to advertise before the cooldown is over.
    /// </summary>
    public int SpeedUpCost
    {
        get { return DiamondCostCalculator.GetCostForAction(TimeTillFreeAd, advertCooldownSeconds, string.Empty); }
    }

    /// <summary>
    /// Whether the free advert may be used now.
    /// </summary>
    public bool UseAdvert()
    {
        return TimeTillFreeAd <= 0;
    }

    /// <summary>
    /// An advert was placed: the cooldown to the next free one starts.
    /// </summary>
    public void SetTimeTillFreeAd()
    {
        PlayerPrefs.SetString(NEXT_FREE_AD_KEY, (ServerTime.getTime() + advertCooldownSeconds).ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows the boutique open (the tutorial points at it).
    /// </summary>
    public void TurnBeutiqueOn()
    {
        if (beutiqueOnObject != null)
        {
            beutiqueOnObject.SetActive(true);
        }
        if (openStateObject != null)
        {
            openStateObject.SetActive(true);
        }
    }

    /// <summary>
    /// In another player's spa a tap opens that player's stall, unless the visit shows it still
    /// locked (closed).
    /// </summary>
    public override void OnClick()
    {
        if (Hospital.VisitingController.Instance.IsVisiting)
        {
            if (openStateObject.activeSelf)
            {
                UIManager.onShowPanel(UiPanel.MarketScreen);
            }
            return;
        }
        base.OnClick();
    }

    public override LockedFeature GetLockedFeatureType()
    {
        return LockedFeature.beautique;
    }

    protected override UnityAction SetOnClickAction()
    {
        return () =>
        {
            if (GetStatus() != UnlockableData.FeatureStatus.unlocked)
            {
                return;
            }
            GameState.Get().HomePharmacyVisited = true;
            UIManager.onShowPanel(UiPanel.MarketScreen);
        };
    }
}

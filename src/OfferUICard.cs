using TMPro;
using UnityEngine;

/// <summary>
/// The card of one shop offer. The prefab carries the package ID; the layout module sets the model
/// (the offer) and then calls Initialize and RefreshData. The buy button hands the offer to
/// OfferCard.TryToBuy, which goes to the store for real-money offers and buys with diamonds
/// otherwise.
/// </summary>
public abstract class OfferUICard : MonoBehaviour
{
    public IAPShopPackageID ID;

    [HideInInspector]
    public OfferCard model;

    /// <summary>
    /// Shown only for offers that came from a creative campaign.
    /// </summary>
    [SerializeField]
    protected GameObject creativeParent;

    [SerializeField]
    private ButtonUI buyButton;

    [SerializeField]
    private TextMeshProUGUI rewardAmount;

    public abstract bool IsAccesibleToPlayer();

    public virtual void Initialize()
    {
        buyButton.SetOnClickAction(OnBuyButtonClick);
        SetCreativeLayout();
    }

    /// <summary>
    /// Shows the price again: the store price may have arrived since the card was made.
    /// </summary>
    public virtual void RefreshData()
    {
        SetIAPPrice();
    }

    public virtual void RefreshLayout()
    {
        SetCreativeLayout();
    }

    /// <summary>
    /// The store's price for a real-money offer, the diamond cost with the diamond icon otherwise.
    /// </summary>
    protected virtual void SetIAPPrice()
    {
        if (model == null)
        {
            return;
        }
        if (model.IsIAPOffer())
        {
            buyButton.SetButton(OnBuyButtonClick, IAPController.instance.GetPrizeByProductID(model.iapProductId));
        }
        else
        {
            buyButton.SetButton(OnBuyButtonClick, model.costInDiamonds.ToString(), ResourcesHolder.Get().diamondSprite);
        }
    }

    protected virtual void SetCreativeLayout()
    {
        if (creativeParent != null)
        {
            creativeParent.SetActive(model != null && model.IsCreative());
        }
    }

    protected void SetIAPRewardAmount(string amount)
    {
        rewardAmount.text = amount;
    }

    private void OnBuyButtonClick()
    {
        if (model != null)
        {
            model.TryToBuy();
        }
    }
}

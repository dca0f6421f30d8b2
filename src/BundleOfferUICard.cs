/*
 * Extends the base offer card so that initialization also runs a background setup step keyed on
 * the bundle's color, and each layout refresh shows or hides the card's GameObject depending on
 * whether the player can access the offer.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 649 // SerializeField warning for unassigned fields

public abstract class BundleOfferUICard : OfferUICard
{
    [SerializeField]
    protected int amount;
    public override void Initialize()
    {
        base.Initialize();
        SetupBackgroundColor();
    }

    public override void RefreshLayout()
    {
        base.RefreshLayout();
        // Runs after the base refresh, so an inaccessible card ends up deactivated whatever the
        // base layout did.
        gameObject.SetActive(IsAccesibleToPlayer());
    }

    private void SetupBackgroundColor()
    {
        // Models of any other type leave the background untouched.
        if (model is BundleOfferCard)
        {
            BundleOfferCard _offerCard = model as BundleOfferCard;
            switch (_offerCard.Color)
            {
                case IAPShopBundleColor.none:
                    {

                    }
                    break;
                case IAPShopBundleColor.yellow:
                    {

                    }
                    break;
                case IAPShopBundleColor.green:
                    {

                    }
                    break;
                case IAPShopBundleColor.red:
                    {

                    }
                    break;
                default:
                    break;
            }
        }
    }
}

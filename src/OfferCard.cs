/*
 * Base for shop offers, holding the card's id, ordering, diamond cost and optional IAP product and
 * decision point. TryToBuy chooses between a store purchase through IAPController and the
 * subclass's LocalBuy, and passes SpecialActionAfterBuy as the success action. Equality compares
 * only type and ID.
 */
using System;
using UnityEngine;

public abstract class OfferCard
{
    public bool bigOffer;

    public int costInDiamonds;

    public string decisionPoint;

    public string iapProductId;

    public IAPShopPackageID ID;

    public int order;

    public Action SpecialActionAfterBuy;

    protected abstract BaseAnalyticParams GetAnalyticData();

    public OfferCard(IAPShopPackageID ID, int order, int costInDiamonds, bool bigOffer, string iapProductId, string decisionPoint)
    {
        this.ID = ID;
        this.order = order;
        this.costInDiamonds = costInDiamonds;
        this.bigOffer = bigOffer;
        this.iapProductId = iapProductId;
        this.decisionPoint = decisionPoint;
    }

    public bool IsIAPOffer()
    {
        return !string.IsNullOrEmpty(iapProductId);
    }

    public bool IsCreative()
    {
        return !string.IsNullOrEmpty(decisionPoint);
    }

    public void TryToBuy()
    {
        // Store purchases happen only for IAP offers in non-test builds. Test builds and offers
        // without a product id fall through to LocalBuy.
        if (IsIAPOffer() && !ReferenceHolder.Get(false).IAPShopController.isTestBuild)
        {
            IAPController.instance.BuyProductID(iapProductId, false, null, SpecialActionAfterBuy);
        }
        else
        {
            LocalBuy(SpecialActionAfterBuy);
        }
    }

    protected virtual void LocalBuy(Action onSuccess)
    {
    }

    public override bool Equals(object obj)
    {
        // Cards of different subclasses are never equal, even when they share an ID.
        if (obj == null || obj.GetType() != GetType())
        {
            return false;
        }
        OfferCard other = obj as OfferCard;
        if (other.ID == ID)
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

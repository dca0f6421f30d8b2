/*
 * Bundle offer card that is available only when its model is a BundleOfferCard reporting itself
 * available; Initialize runs the base setup and then refreshes the shown data at once.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hospital;

public class MultipleRewardedBundleOfferUICard : BundleOfferUICard
{
    [SerializeField] private List<BaseRewardData> rewardsData = new List<BaseRewardData>();

    public override bool IsAccesibleToPlayer()
    {
        if (model is BundleOfferCard)
        {
            BundleOfferCard card = model as BundleOfferCard;
            return card.IsAccesibleToPlayer();
        }
        return false;
    }

    public override void Initialize()
    {
        base.Initialize();

        if (model is BundleOfferCard)
        {
            BundleOfferCard card = model as BundleOfferCard;
        }
        RefreshData();
    }
}

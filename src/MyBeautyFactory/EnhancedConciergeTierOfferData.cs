/*
 * Plain data for one tier offer card: the strategy that renders it, background and icon sprites,
 * click action, offer amount, and badge state and count.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EnhancedConciergeTierOfferData
    {
        public EnhancedConciergeTierOfferViewStrategy viewStrategy;
        public Sprite BgOfferSprite;
        public Sprite OfferIcon;
        public UnityAction OfferActionClick;
        
        public int OfferAmount;

        public bool IsBadgeActive;
        public int BadgeAmount;
    }
}

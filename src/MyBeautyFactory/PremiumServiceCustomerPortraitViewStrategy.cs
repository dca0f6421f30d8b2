/*
 * Fills a customer portrait for the premium case. Unlike the basic strategy it shows no rewards;
 * it sets the done indicator, the timer object visibility and a running discard countdown instead.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class PremiumServiceCustomerPortraitViewStrategy : ServiceCustomerPortraitViewStrategy
    {
        public PremiumServiceCustomerPortraitViewStrategy()
        {
        }

        public override void SetView(ServiceCustomerPortraitData data, ServiceCustomerPortraitUI panel)
        {
            ClearPanel(panel);

            panel.SetCustomerAvatar(data.customerAvatarPrefab, data.customerAvatarData);
            panel.SetCosmeticsReadyIndicator(data.cosmeticReadyIndicatorType);
            panel.SetClientDoneIndicatorActive(data.isClientDoneTreatingIndicatorActive);
            panel.SetStars(data.servicesDone, data.totalServicesCount);
            panel.SetTimerObjectActive(data.isTmerObjectActive);
            // Started after ClearPanel has stopped any earlier countdown; the countdown can itself
            // switch the timer object on later.
            panel.SetTimerCoroutine(data.customerInfo);
        }
    }
}

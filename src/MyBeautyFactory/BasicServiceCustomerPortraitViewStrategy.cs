/*
 * Fills a customer portrait for the basic case. It resets the panel, then shows the avatar, the
 * cosmetics indicator, the stars, and the coin and experience rewards, leaving the timer and the
 * done indicator hidden.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class BasicServiceCustomerPortraitViewStrategy : ServiceCustomerPortraitViewStrategy
    {
        public BasicServiceCustomerPortraitViewStrategy()
        {
        }

        public override void SetView(ServiceCustomerPortraitData data, ServiceCustomerPortraitUI panel)
        {
            ClearPanel(panel);

            panel.SetCustomerAvatar(data.customerAvatarPrefab, data.customerAvatarData);
            panel.SetCosmeticsReadyIndicator(data.cosmeticReadyIndicatorType);
            panel.SetStars(data.servicesDone, data.totalServicesCount);
            panel.SetCoinsReward(data.coinsAmount);
            panel.SetExpReward(data.expAmount);
            // Runs last so that reward visibility follows the data flag, which defaults to shown,
            // instead of the hide applied by ClearPanel.
            panel.SetRewardObjectActive(data.isRewardInfoActive);
        }
    }
}

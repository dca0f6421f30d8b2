/*
 * Base for portrait strategies. The basic and premium strategies call ClearPanel first, which
 * hides every optional indicator and stops any countdown, so a reused panel keeps nothing from its
 * previous customer.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class ServiceCustomerPortraitViewStrategy
    {
        public abstract void SetView(ServiceCustomerPortraitData data, ServiceCustomerPortraitUI panel);

        public void ClearPanel(ServiceCustomerPortraitUI panel)
        {
            panel.SetClientInTreatmentIndicator(false);
            panel.SetClientDoneIndicatorActive(false);
            panel.SetRewardObjectActive(false);
            panel.SetTimerObjectActive(false);
            panel.SetCosmeticsReadyIndicator(CosmeticReadyIndicatorType.None);
            panel.StopTimerCoroutines();
        }
    }
}

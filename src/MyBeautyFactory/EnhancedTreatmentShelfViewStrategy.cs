/*
 * Shows a treatment shelf by handing its offer array to the panel.
 */
namespace MyBeautyFactory
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using UnityEngine.Events;

    public class EnhancedTreatmentShelfViewStrategy
    {
        public void SetView(EnhancedTreatmentShelfData data, EnhancedTreatmentShelfUI panel)
        {
            panel.SetOffers(data.enhancedShelfOfferDatas);
        }

        /// <summary>
        /// Hides the whole panel object rather than clearing its content.
        /// </summary>
        protected void ClearScreen(EnhancedTreatmentShelfUI panel)
        {
            panel.gameObject.SetActive(false);
        }
    }
}

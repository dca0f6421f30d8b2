/*
 * Exposes the shelf's two scroll managers and refills the offer scroll.
 */
namespace MyBeautyFactory
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using UnityEngine.Events;

    public class EnhancedTreatmentShelfUI : MonoBehaviour
    {
        [SerializeField] private EnhancedTreatmentShelfScrollPanelManager enhancedShelfScroll;
        [SerializeField] private EnhancedShelfSelectedProductManager enhancedShelfSelectedProductManager;

        public EnhancedTreatmentShelfScrollPanelManager GetShelfScrollManager()
        {
            return enhancedShelfScroll;
        }

        public EnhancedShelfSelectedProductManager GetEnhancedShelfSelectedProductManager()
        {
            return enhancedShelfSelectedProductManager;
        }

        /// <summary>
        /// Clears the scroll before adding one view per offer, in array order, so repeated calls
        /// don't stack old offers. An empty array leaves the scroll empty.
        /// </summary>
        public void SetOffers(EnhancedShelfOfferData[] offersData)
        {
            enhancedShelfScroll.ClearScroll();
            for (int i = 0; i < offersData.Length; i++)
            {
                enhancedShelfScroll.AddView(offersData[i]);
            }
        }
    }
}

/*
 * Each time the object is enabled, starts a coroutine that steps the offers list content back
 * toward x = 0.
 */
using System.Collections;
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class MarketOffersScrollPanelManager : AbstractScrollUIManager<MarketOfferData, MarketOfferPanelUI>
    {
        private void OnEnable()
        {
            StartCoroutine(SetLocalPosXToZero());
        }
        
        private IEnumerator SetLocalPosXToZero()
        {
            yield return null;

            // Moves 50 units per frame until x is at least -1, so it can overshoot; for example
            // -120 becomes -70, then -20, then 30, and stops.
            while (content.localPosition.x < -1)
            {
                yield return null;
                content.localPosition = new Vector3(content.localPosition.x + 50, content.localPosition.y, content.localPosition.z);
            }
        }
        
    }
}

/*
 * Inputs for the production info panel, where view picks the strategy that renders it. The
 * required strategy reads requiredItems, and the locked strategy reads unlockLevel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionInfoData
    {
        public ProductionInformationBasicViewStrategy view;
        public Sprite itemImage;
        public string title = string.Empty;
        public string productionTime = null;
        public string amountText = null;
        public List<ProductionRequiredData> requiredItems = null;
        public int unlockLevel = 0;
    }
}

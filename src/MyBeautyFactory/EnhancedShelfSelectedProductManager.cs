using UnityEngine;

namespace MyBeautyFactory
{
    /// <summary>
    /// Scroll manager for selected-product views. It exposes its content transform to callers.
    /// </summary>
    public class EnhancedShelfSelectedProductManager : AbstractScrollUIManager<EnhancedShelfSelectedProductData, EnhancedShelfSelectedProductUI>
    {
        public Transform Content => content;
    }
}

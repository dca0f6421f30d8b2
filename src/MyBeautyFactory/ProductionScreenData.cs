using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionScreenData
    {
        public UnityAction onAddToClick;

        public ProductionHoverHeaderData headerData;

        public Vector3 worldPosition;
    }
}

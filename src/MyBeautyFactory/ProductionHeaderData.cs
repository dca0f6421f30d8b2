/*
 * Header inputs: a display name plus optional previous and next callbacks.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionHeaderData
    {
        public string name = string.Empty;
        public UnityAction onPrevClick;
        public UnityAction onNextClick;
    }
}

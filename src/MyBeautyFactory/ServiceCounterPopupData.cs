/*
 * Holds the values and close callback that one service counter popup shows, plus the strategy the
 * controller uses to draw them.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ServiceCounterPopupData
    {
        public string headerTitle = string.Empty;
        public string treatmentName = string.Empty;
        
        public Sprite treatmentSprite;
        public int counterCurrentValue;
        public int counterMaxValue;

        public int numberOfRewards;

        public UnityAction onCloseButtonClick;

        public ServiceCounterPopupViewStrategy viewStrategy;
    }
}

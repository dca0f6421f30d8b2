/*
 * Input for the hover panel strategies, each of which reads its own subset: width for info,
 * slotsCount for customers and gift, and timeLeft and speedupButtonData for the timer.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ServiceHoverAvailableCustomersScrollData
    {
        public ServiceHoverAvailableCustomersScrollViewStrategy viewStrategy;
        public float width;
        public int slotsCount;
        public string infoText = "-";
        public bool shouldBounce;
        public UnityAction onDragStart;
        public Sprite serviceSprite;
        public bool infoTextActive = true;
        public UnityAction onServiceGiftButtonClicked;
        public ButtonUI2Data speedupButtonData;
        public int timeLeft;
        public ServiceHoverAvailableCustomersScrollUI.AnimationTag animationTag;
    }
}

/*
 * Input for UnknownCustomerPanelViewStrategy: wait progress, speed-up button data and the info
 * button action.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MireTra
{
    public class UnknownCustomerPanelData
    {
        public UnknownCustomerPanelViewStrategy viewStrategy;
        public int currentTime;
        public int totaltime;
        public ButtonUI2Data speedupButtonData;
        public UnityAction infoButtonAction;
    }
}

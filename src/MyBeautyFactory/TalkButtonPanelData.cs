/*
 * Per-button data: the applying strategy, the button contents, a negative-background flag and an
 * appearance delay.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    [Serializable]
    public class TalkButtonPanelData
	{
        public TalkButtonPanelViewStrategy viewStrategy;
        public ButtonUI2Data buttonData;

        public bool isNegative;
        public float showDelay;
	}
}

/*
 * Strategies that switch the small-talk panel between its states. Each state begins with
 * ClearPanel, which hides the timer, info panel, talk panel, close hint and chitchat icon. It then
 * shows only what that state needs. The waiting strategy shows the countdown, counter and title.
 */
using I2.Loc;
using IsoEngine;
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class SmalltalkPanelViewStrategy
    {
        public abstract void SetView(SmalltalkPanelData smalltalkPanelData, SmalltalkPanelUI smalltalkPanelUI);

        /// <summary>
        /// Calling this first means a strategy only has to turn on what it needs, whatever the
        /// previous state left visible.
        /// </summary>
        protected void ClearPanel(SmalltalkPanelUI smalltalkPanelUI)
        {
            smalltalkPanelUI.SetTimerObjectActive(false);
            smalltalkPanelUI.SetInfoPanelActive(false);
            smalltalkPanelUI.SetTalkPanelActive(false);
            smalltalkPanelUI.SetCloseInfoObjectActive(false);
            smalltalkPanelUI.SetChitchatIconActive(false);
        }
    }

    public class WaitingSmalltalkPanelViewStrategy : SmalltalkPanelViewStrategy
    {
        public override void SetView(SmalltalkPanelData smalltalkPanelData, SmalltalkPanelUI smalltalkPanelUI)
        {
            ClearPanel(smalltalkPanelUI);
            // The chitchat icon button and the start button get the same data. In the waiting
            // state, that data is the greyed button from
            // SmalltalkPanelInitializer.SetSmallTalkCount, which only triggers the timer
            // animation.
            smalltalkPanelUI.SetChitchatIconButton(smalltalkPanelData.startButtonData);
            smalltalkPanelUI.SetStartSmalltalkButton(smalltalkPanelData.startButtonData);
            smalltalkPanelUI.SetCounterText(smalltalkPanelData.currentNumber, smalltalkPanelData.totalNumber);
            // The chitchat icon stays hidden in this state, because ClearPanel turned it off and
            // it is not turned back on here.
            smalltalkPanelUI.SetTimerObjectActive(true);
            smalltalkPanelUI.SetInfoPanelActive(true);
            smalltalkPanelUI.SetTitle(smalltalkPanelData.title);
        }
    }
}

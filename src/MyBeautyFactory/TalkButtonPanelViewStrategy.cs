/*
 * Copies a TalkButtonPanelData's button data, negative flag and show delay onto a
 * TalkButtonPanelUI, with no clearing step first.
 */
using UnityEngine;



namespace MyBeautyFactory
{

    public class TalkButtonPanelViewStrategy
    {
		
		public void SetView(TalkButtonPanelData talkButtonPanelData, TalkButtonPanelUI talkButtonPanelUI)
		{
            talkButtonPanelUI.SetTalkButton(talkButtonPanelData.buttonData);
            talkButtonPanelUI.SetButtonBg(talkButtonPanelData.isNegative);
            talkButtonPanelUI.SetShowDelay(talkButtonPanelData.showDelay);
		}
	}
}

/*
 * Shows the smalltalk panel in its available state. After ClearPanel it binds the same
 * start-button data to both the chitchat icon button and the start button, flags the last
 * chitchat, fills the current/total counter and title, and activates the icon and info panel.
 */
using UnityEngine;

namespace MyBeautyFactory{
public class AvailableSmalltalkPanelViewStrategy : SmalltalkPanelViewStrategy
{
	public override void SetView(SmalltalkPanelData smalltalkPanelData, SmalltalkPanelUI smalltalkPanelUI)
	{
		ClearPanel(smalltalkPanelUI);
		smalltalkPanelUI.SetChitchatIconButton(smalltalkPanelData.startButtonData);
		smalltalkPanelUI.SetStartSmalltalkButton(smalltalkPanelData.startButtonData);
		smalltalkPanelUI.SetChitChatIcon(smalltalkPanelData.isLastChitchat);
		smalltalkPanelUI.SetCounterText(smalltalkPanelData.currentNumber, smalltalkPanelData.totalNumber);
		smalltalkPanelUI.SetChitchatIconActive(setActive: true);
		smalltalkPanelUI.SetInfoPanelActive(setActive: true);
		smalltalkPanelUI.SetTitle(smalltalkPanelData.title);
	}
}
}

/*
 * Shows the smalltalk panel in its dialogue state. After ClearPanel it binds the close action,
 * feeds the current and total numbers to the talk counter, anchors the hover at the world position
 * and activates the talk panel.
 */
using UnityEngine;

namespace MyBeautyFactory{
public class DialogueSmalltalkPanelViewStrategy : SmalltalkPanelViewStrategy
{
	public override void SetView(SmalltalkPanelData smalltalkPanelData, SmalltalkPanelUI smalltalkPanelUI)
	{
		ClearPanel(smalltalkPanelUI);
		smalltalkPanelUI.SetTalkCloseButton2Data(smalltalkPanelData.talkCloseButtonAction);
		smalltalkPanelUI.SetTalkCounterParamManager(smalltalkPanelData.currentNumber, smalltalkPanelData.totalNumber);
		smalltalkPanelUI.InitializeHover(smalltalkPanelData.worldPosition);
		smalltalkPanelUI.SetTalkPanelActive(setActive: true);
	}
}
}

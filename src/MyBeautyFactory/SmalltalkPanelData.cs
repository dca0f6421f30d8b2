/*
 * Smalltalk panel data: the available strategy reads the start button and title, and the dialogue
 * strategy reads the close action and worldPosition.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory{
public class SmalltalkPanelData
{
	public SmalltalkPanelViewStrategy viewStrategy;

	public ButtonUI2Data startButtonData;

	public UnityAction talkCloseButtonAction;

	public bool isLastChitchat;

	public int currentNumber;

	public int totalNumber;

	public string title;

	public Vector3 worldPosition = new Vector3(0f, 0f, 0f);
}
}

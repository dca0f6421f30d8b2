/*
 * Stores a callback and runs it once on the next enable, then clears it so later enables skip it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameObjectStateMonitor : MonoBehaviour
{
	private UnityAction onEnableAction;

	private void OnEnable()
	{
		if(onEnableAction != null)
		{
			onEnableAction();
			onEnableAction = null;
		}
	}

	public void SetOnEnableAction(UnityAction action)
	{
		onEnableAction = action;
	}
}

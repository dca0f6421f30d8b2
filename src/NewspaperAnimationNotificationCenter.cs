/*
 * Forwards OnShowed calls to the static OnShowedEvent. Nothing happens when there are no
 * subscribers.
 */
using System;
using UnityEngine;

public class NewspaperAnimationNotificationCenter : MonoBehaviour
{
    public static event Action OnShowedEvent;
    public void OnShowed()
    {
        OnShowedEvent?.Invoke();
    }
}

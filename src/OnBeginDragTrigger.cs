/*
 * Reacts to the start of a drag by first invoking one event configured in the inspector, then
 * forwarding the same event data to each registered IBeginDragHandler in the order they were
 * added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Event/OnBeginDrag Trigger")]
public class OnBeginDragTrigger : MonoBehaviour, IBeginDragHandler
{
    [SerializeField]
    private Entry action;

    [SerializeField]
    private List<IBeginDragHandler> handlersToPassTo = new List<IBeginDragHandler>();

    /// <summary>
    /// The getter creates the entry on demand, so Execute never sees a null action.
    /// </summary>
    public Entry actionTrigger
    {
        get
        {
            if (action == null)
            {
                action = new Entry();
            }
            return action;
        }

        set
        {
            action = value;
        }
    }

    private void Execute(BaseEventData eventData)
    {
        Entry entry = actionTrigger;
        if (entry.callback != null)
        {
            entry.callback.Invoke(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The local callback runs before any forwarded handler sees the event.
        Execute(eventData);
        PassEvents(eventData);
    }

    /// <summary>
    /// Duplicates are ignored, so each handler receives a given event at most once.
    /// </summary>
    public void AddHandlerToPassTo(IBeginDragHandler handler)
    {
        if (handlersToPassTo.Contains(handler))
        {
            return;
        }
        handlersToPassTo.Add(handler);
    }

    public void PassEvents(PointerEventData eventData)
    {
        for (int i = 0; i < handlersToPassTo.Count; i++)
        {
            // A handler that throws stops delivery to the handlers after it.
            handlersToPassTo[i].OnBeginDrag(eventData);
        }
    }

    [System.Serializable]
    public class Entry
    {
        public EventTrigger.TriggerEvent callback = new EventTrigger.TriggerEvent();
    }
}

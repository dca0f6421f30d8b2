/*
 * Handles drag events by invoking every callback entry configured in the inspector, in list order,
 * and then forwarding the event to handlers registered at runtime. The forwarding list is not
 * serialized and starts empty on each instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Event/OnDrag Trigger")]
public class OnDragTrigger : MonoBehaviour, IDragHandler
{
    [SerializeField]
    private List<Entry> delegates;

    /// <summary>
    /// Filled only through AddHandlerToPassTo, so it is empty until some code registers a handler.
    /// </summary>
    private List<IDragHandler> handlersToPassTo = new List<IDragHandler>();

    /// <summary>
    /// The getter replaces a null list with an empty one, so Execute can loop without a null check.
    /// </summary>
    public List<Entry> triggers
    {
        get
        {
            if (delegates == null)
            {
                delegates = new List<Entry>();
            }
            return delegates;
        }

        set
        {
            delegates = value;
        }
    }

    private void Execute(BaseEventData eventData)
    {
        for (int i = 0; i < triggers.Count; i++)
        {
            Entry entry = triggers[i];
            // Entries with a null callback are skipped, and the loop goes on to the next entry.
            if (entry.callback != null)
            {
                entry.callback.Invoke(eventData);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Execute(eventData);
        PassEvents(eventData);
    }

    /// <summary>
    /// Adding the same handler twice has no effect, so it is called once per drag event.
    /// </summary>
    public void AddHandlerToPassTo(IDragHandler handler)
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
            handlersToPassTo[i].OnDrag(eventData);
        }
    }

    [System.Serializable]
    public class Entry
    {
        public EventTrigger.TriggerEvent callback = new EventTrigger.TriggerEvent();
    }
}

/*
 * Invokes every callback configured in the inspector, in list order, when a pointer is released
 * over this object; no other handlers receive the event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Event/OnPointerUp Trigger")]
public class OnPointerUpTrigger : MonoBehaviour, IPointerUpHandler
{
    [SerializeField]
    private List<Entry> delegates;

    /// <summary>
    /// A null backing list is swapped for an empty one, so the loop in Execute always has a list to
    /// read.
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
            // A null callback is skipped and the remaining entries still run.
            if (entry.callback != null)
            {
                entry.callback.Invoke(eventData);
            }
        }
    }

    /// <summary>
    /// Virtual; a subclass that overrides it without calling the base method stops the entries from
    /// firing.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        Execute(eventData);
    }

    [System.Serializable]
    public class Entry
    {
        public EventTrigger.TriggerEvent callback = new EventTrigger.TriggerEvent();
    }
}

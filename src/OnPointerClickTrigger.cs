/*
 * Invokes every callback configured in the inspector, in list order, when the pointer clicks this
 * object. Unlike the drag triggers, it forwards nothing to other handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Event/OnPointerClick Trigger")]
public class OnPointerClickTrigger : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private List<Entry> delegates;

    /// <summary>
    /// A null list is replaced with an empty one on first access, so a component with no entries
    /// does nothing.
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
            if (entry.callback != null)
            {
                entry.callback.Invoke(eventData);
            }
        }
    }

    /// <summary>
    /// Virtual, so a subclass can override it; an override that skips the base call leaves the
    /// entries uncalled.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Execute(eventData);
    }

    [System.Serializable]
    public class Entry
    {
        public EventTrigger.TriggerEvent callback = new EventTrigger.TriggerEvent();
    }
}

/*
 * Holds one callback for drag and one for drag start. OnDrag and OnDragStart run them when set;
 * each setter replaces the previous callback, so passing null turns that event off.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drag class / for game objects
/// </summary>
public class DragUI : MonoBehaviour
{
    private UnityAction onDragAction;
    private UnityAction onDragStartAction;

    public void SetOnDragAction(UnityAction action)
    {
        onDragAction = action;
    }

    public void SetOnDragStartAction(UnityAction action)
    {
        onDragStartAction = action;
    }

    public void OnDrag()
    {
        if (onDragAction != null) onDragAction();
    }

    public void OnDragStart()
    {
        if (onDragStartAction != null) onDragStartAction();
    }
}

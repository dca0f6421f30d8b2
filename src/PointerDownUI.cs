/*
 * Stores one pointer-down callback. OnPointerDown runs it when set, and setting a new one replaces
 * the old one.
 */
using UnityEngine;
using UnityEngine.Events;

public class PointerDownUI : MonoBehaviour
{
    private UnityAction onPointerDownAction;

    public void SetOnPointerDownAction(UnityAction action)
    {
        onPointerDownAction = action;
    }

    public void OnPointerDown()
    {
        if (onPointerDownAction != null) onPointerDownAction();
    }
}

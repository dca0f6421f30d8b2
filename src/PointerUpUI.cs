/*
 * Stores one pointer-up callback. OnPointerUp runs it when set, and setting a new one replaces the
 * old one.
 */
using UnityEngine;
using UnityEngine.Events;

public class PointerUpUI : MonoBehaviour
{
    private UnityAction onPointerUpAction;

    public void SetOnPointerUpAction(UnityAction action)
    {
        onPointerUpAction = action;
    }

    public void OnPointerUp()
    {
        if (onPointerUpAction != null) onPointerUpAction();
    }
}

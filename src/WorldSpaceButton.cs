using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// A button placed in the world (on a badge over a building): a tap on its collider, or a UI click
/// on it, runs the action it was given.
/// </summary>
public class WorldSpaceButton : MonoBehaviour, IPointerClickHandler
{
    private UnityAction onClick;

    public void SetButton(UnityAction action)
    {
        onClick = action;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }

    private void OnMouseUpAsButton()
    {
        Click();
    }

    private void Click()
    {
        if (onClick != null)
        {
            onClick();
        }
    }
}

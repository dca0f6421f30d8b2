using UnityEngine;

/// <summary>
/// One tab of a tabbed popup. Each time the tab is shown it prepares its content and then runs its
/// opening step.
/// </summary>
public abstract class PopupTab : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        PrepareContent();
        OnPopupOpen();
    }

    protected abstract void OnPopupOpen();

    protected abstract void PrepareContent();
}

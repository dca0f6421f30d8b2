/*
 * Base for UI elements that track visibility. Enabling the object opens it, and opening hides the
 * hospital map's transform border when a map exists. Becoming invisible plays a button click.
 */
using Hospital;
using UnityEngine;

public class UIElement_MBF : MonoBehaviour
{
    public bool IsVisible { get; private set; }

    public UIElement_MBF()
    {
        IsVisible = false;
    }

    private void OnEnable()
    {
        Open();
    }

    public virtual void Open()
    {
        SetVisible(true);

        if( HospitalAreasMapController.Map != null )
        {
            HospitalAreasMapController.Map.HideTransformBorder();
        }
    }

    public virtual void Exit()
    {
        SetVisible(false);
    }

    public virtual void SetVisible(bool visible)
    {
        if( !visible && SoundsController.Instance != null )
        {
            SoundsController.Instance.PlayButtonClick( false );
        }

        if( IsVisible != visible )
            IsVisible = visible;
    }
}

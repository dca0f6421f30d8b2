using UnityEngine;


/*
This script handles the adjustment of the size of the parameter being passed in as panelTransform
to the size of the screen. It will use the panelTransform provided. Make sure the canvas is set
to either expand or shrink to resolution, so it follows the size of the device
*/
public class FitToScreenSize : MonoBehaviour
{
    [SerializeField] private float horizontalOffset = 0;
    [SerializeField] private float verticalOffset = 0;
    [SerializeField] private RectTransform panelTransform = default;
    [SerializeField] private bool fitHorizontal = true;
    [SerializeField] private bool fitVertical = true;

    private void Awake()
    {
        SetRect();
    }

    /// <summary>
    /// The center is taken in screen pixels and assigned as a world position. The two agree when
    /// the canvas is Screen Space - Overlay.
    /// </summary>
    public void SetRect()
    { 
        Vector3 center = CalcCenter();
        
        if (fitHorizontal)
        {
            // Sets the size before the position, so the center is applied to the resized rect.
            panelTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CalcRectWidth());
            panelTransform.position = new Vector3(center.x, panelTransform.position.y, panelTransform.position.z);
        }

        if (fitVertical)
        {
            panelTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CalcRectHeight());
            panelTransform.position = new Vector3(panelTransform.position.x, center.y, panelTransform.position.z);
        }
    }

    private float CalcRectWidth()
    {
        // Divides by lossyScale to turn screen pixels into local units. For example, a 1080 px
        // width with offset 0 and scale 0.5 gives 2160. The scale used is this object's, not the
        // panel's.
        return (Screen.width + horizontalOffset) / transform.lossyScale.x;
    }

    private float CalcRectHeight()
    {
        return (Screen.height + verticalOffset) / transform.lossyScale.y;
    }

    private Vector3 CalcCenter()
    {
        // Dividing by 2f keeps the half-pixel on odd sizes, so 1081 gives 540.5.
        return new Vector3((Screen.width / 2f), (Screen.height / 2f), 0);
    }
}

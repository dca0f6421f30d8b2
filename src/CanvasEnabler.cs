using UnityEngine;

public class CanvasEnabler : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private bool sortingEnable;

    /// <summary>
    /// Reapplies the stored sorting flag each time the object is enabled, so a value set by
    /// SetCanvasOverrideSorting lasts across disable and enable.
    /// </summary>
    private void OnEnable()
    {
        canvas.enabled = true;
        canvas.overrideSorting = sortingEnable;
    }

    public void SetCanvasOverrideSorting(bool isOn)
    {
        // The flag is stored only when a canvas is assigned.
        if (canvas)
        {
            canvas.overrideSorting = isOn;
            sortingEnable = isOn;
        }
    }
}

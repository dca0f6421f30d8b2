/*
 * Converts the mouse position into main-canvas units measured from the screen centre.
 */
using UnityEngine;

public class UIInputManager : MonoBehaviour
{
    public static Vector2 GetUIInputPosition()
    {
        var canvasTransform = UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).transform;

        Vector2 touchPosition = Input.mousePosition;
        // Recalculate position to be scale invariant
        touchPosition.x -= Screen.width / 2;
        touchPosition.x /= canvasTransform.localScale.x;
        touchPosition.y -= Screen.height / 2;
        touchPosition.y /= canvasTransform.localScale.y;
        
        return touchPosition;
    }
}

/*
 * This moves a toggle handle between two anchor points. Both anchorMin and anchorMax snap to the
 * chosen point and the position resets to zero, so the handle sits exactly on that point.
 */
using UnityEngine;

public class SliderToggleUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform handle;
    [SerializeField]
    private Vector2 offAnchor = new Vector2(0,0.5f);
    [SerializeField]
    private Vector2 onAnchor = new Vector2(1,0.5f);
    
    public void OnToggle(bool isON)
    {
        handle.anchorMin = isON ? onAnchor : offAnchor;
        handle.anchorMax = isON ? onAnchor : offAnchor;
        handle.anchoredPosition = new Vector2(0,0);
    }
}

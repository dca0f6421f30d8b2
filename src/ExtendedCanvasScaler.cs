using UnityEngine;

/// <summary>
/// Screen shape checks used to scale the UI: a phone has a screen at least 16:10 long, and an
/// iPhone X-like screen (with a notch) one at least 2:1 long, whatever the orientation.
/// </summary>
public static class ExtendedCanvasScaler
{
    private const float PHONE_MIN_ASPECT = 1.6f;
    private const float NOTCHED_MIN_ASPECT = 2f;

    public static bool isPhone()
    {
        return GetAspect() >= PHONE_MIN_ASPECT;
    }

    public static bool IsIphoneX()
    {
        return GetAspect() >= NOTCHED_MIN_ASPECT;
    }

    /// <summary>
    /// Long side over short side, so 1920x1080 gives 1.78.
    /// </summary>
    private static float GetAspect()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return shortSide <= 0f ? 0f : longSide / shortSide;
    }
}

using UnityEngine;


public static class ScreenHelper
{
    /// <summary>
    /// Screens whose height/width ratio is below this count as wide. A 1920 wide by 1080 high
    /// screen gives 0.5625, so it is wide.
    /// </summary>
    public static float maxWideScreenHToWRatio = 0.626f;
    

    public static bool isWideScreen()
    {
        return maxWideScreenHToWRatio > GetScreenHToWRatio();
    }

    public static float GetScreenHToWRatio()
    {
        // The float cast avoids integer division, which would give 0 for every landscape screen.
        return Screen.height / (float)Screen.width;
    }

    /// <summary>
    /// Sort of works in portrait and actually in landscape too, but not that good in the latter case.
    /// Mainly used in portrait, gets position on screen (not only on the specific canvas) by world position. 
    /// USE ONLY IN UIController!!
    /// </summary>
    public static Vector2 GetScreenPosFromWorldPosOld(Vector3 worldPosition)
    {
        var canvas = UIController.get.canvas;
        return WorldPosToScreenPos(worldPosition, canvas.transform.localScale);
    }

    /// <summary>
    /// Sort of works in portrait and actually in landscape too, but not that good in the latter case.
    /// Mainly used in portrait, gets position on screen (not only on the specific canvas) by world position. 
    /// </summary>
    public static Vector2 GetScreenPosFromWorldPos(Vector3 worldPosition)
    {
        var canvas = UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Canvas>();
        return WorldPosToScreenPos(worldPosition, canvas.transform.localScale);
    }

    /// <summary>
    /// Returns the offset from the screen centre in canvas units. With a 1920 wide screen, point x
    /// 1440 and canvas scale 0.5: (1440 - 960) / 0.5 = 960.
    /// </summary>
    private static Vector2 WorldPosToScreenPos(Vector3 worldPosition, Vector3 canvasScale)
    {
        var pos = (Vector2)Camera.main.WorldToScreenPoint(worldPosition);
        // Screen.width / 2 is integer division, so odd sizes lose half a pixel.
        pos.x -= Screen.width / 2;
        pos.x /= canvasScale.x;
        pos.y -= Screen.height / 2;
        pos.y /= canvasScale.y;

        return pos;
    }
}

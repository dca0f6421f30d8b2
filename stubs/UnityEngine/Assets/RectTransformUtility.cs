// Stand-in for UnityEngine.RectTransformUtility (Unity engine): rectangle maths for UI elements.
namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
        RectTransformUtility()
        {
        }

        /// <summary>
        /// The element's rect in its own space with its corners snapped to whole screen pixels when the canvas is pixel
        /// perfect and drawn as a screen overlay (whose world space is screen pixels); otherwise the rect as it is.
        /// </summary>
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
        {
            Rect rect = rectTransform.rect;
            if (canvas == null || !canvas.pixelPerfect || canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            {
                return rect;
            }
            Vector3 min = SnapToPixel(rectTransform, new Vector3(rect.x, rect.y, 0f));
            Vector3 max = SnapToPixel(rectTransform, new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        static Vector3 SnapToPixel(Transform element, Vector3 localPoint)
        {
            Vector3 world = element.TransformPoint(localPoint);
            world = new Vector3(Mathf.Round(world.x), Mathf.Round(world.y), world.z);
            return element.InverseTransformPoint(world);
        }
    }
}

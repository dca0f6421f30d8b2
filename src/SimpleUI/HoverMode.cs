/*
 * Hover placement modes: follow a GameObject, stay at a point, or stay at a world point.
 */
namespace SimpleUI
{
    public enum HoverMode
    {
        FollowGameObject,
        StayAtPoint,
        StayAtWorldPoint
    }
}

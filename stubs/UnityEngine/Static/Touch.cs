// Stand-in for UnityEngine.Touch (Unity engine): a finger on the screen as Input.GetTouch reports it.
namespace UnityEngine
{
    public struct Touch
    {
        /// <summary>The finger's screen position in pixels.</summary>
        public Vector2 position { get; set; }
    }
}

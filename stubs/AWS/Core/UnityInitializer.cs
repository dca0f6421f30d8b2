// Stand-in for Amazon.UnityInitializer (AWS SDK for Unity): no engine hook is needed, callbacks use the frame loop.
namespace Amazon
{
    public static class UnityInitializer
    {
        /// <summary>The SDK hangs its main-thread dispatcher on the object; here callbacks already run on the frame loop.</summary>
        public static void AttachToGameObject(UnityEngine.GameObject gameObject)
        {
        }
    }
}

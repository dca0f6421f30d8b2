// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity UI): layout rebuild requests; nothing is laid out here, so they finish at once.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        /// <summary>Rebuilds the layout under the element now; with no layout pass in this stand-in there is nothing to recompute.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

        /// <summary>Queues a layout rebuild; with no layout pass in this stand-in there is nothing to queue.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}

// Stand-in for UnityEngine.AnimationClip (Unity engine): a named clip with a length; no curves are kept.
namespace UnityEngine
{
    public sealed class AnimationClip : Motion
    {
        /// <summary>Length in seconds. Settable here because the stand-in keeps no curves to measure.</summary>
        public float length { get; set; }
    }
}

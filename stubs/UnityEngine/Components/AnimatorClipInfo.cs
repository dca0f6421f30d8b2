// Stand-in for UnityEngine.AnimatorClipInfo (Unity engine): a clip a layer is playing, with its weight.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        readonly AnimationClip playing;
        readonly float blend;

        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            playing = clip;
            blend = weight;
        }

        public AnimationClip clip { get { return playing; } }
        public float weight { get { return blend; } }
    }
}

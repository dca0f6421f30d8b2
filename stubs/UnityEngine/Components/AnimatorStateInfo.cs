// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): which state a layer is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly int fullPath;
        readonly int shortName;
        readonly int tag;
        readonly float time;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, int tagHash, float normalizedTime)
        {
            fullPath = fullPathHash;
            shortName = shortNameHash;
            tag = tagHash;
            time = normalizedTime;
        }

        public int fullPathHash { get { return fullPath; } }
        public int shortNameHash { get { return shortName; } }
        public int tagHash { get { return tag; } }

        /// <summary>The time in the state in lengths of its clip (the value it was played at, for a state without a clip).</summary>
        public float normalizedTime { get { return time; } }

        /// <summary>True for the state's full path ("Base Layer.Idle") or its short name ("Idle").</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullPath || hash == shortName;
        }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == this.tag;
        }
    }
}

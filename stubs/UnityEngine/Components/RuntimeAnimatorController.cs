// Stand-in for UnityEngine.RuntimeAnimatorController (Unity engine): the states, clips and parameters an Animator uses.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>One state of the base layer: its hashes, tag, clip and behaviours.</summary>
        internal sealed class State
        {
            public int fullPathHash;
            public int shortNameHash;
            public int tagHash;
            public AnimationClip clip;
            public StateMachineBehaviour[] behaviours;
            public State exit;
            public float exitTime;
        }

        readonly List<State> states = new List<State>();
        readonly List<AnimatorControllerParameter> declared = new List<AnimatorControllerParameter>();

        /// <summary>Every clip the states play (after overrides, for an override controller).</summary>
        public AnimationClip[] animationClips
        {
            get
            {
                return States.Where(s => s.clip != null).Select(s => MapClip(s.clip)).Distinct().ToArray();
            }
        }

        /// <summary>
        /// Declares a state of the base layer (Unity builds these in the editor). The name may be
        /// "Idle" or "Base Layer.Idle"; the first state declared is the default one.
        /// </summary>
        public void AddState(string name, AnimationClip clip, string tag = "", params StateMachineBehaviour[] behaviours)
        {
            int dot = name.LastIndexOf('.');
            string shortName = dot < 0 ? name : name.Substring(dot + 1);
            string fullPath = dot < 0 ? Animator.BaseLayerName + "." + name : name;
            states.Add(new State
            {
                fullPathHash = Animator.StringToHash(fullPath),
                shortNameHash = Animator.StringToHash(shortName),
                tagHash = Animator.StringToHash(tag ?? ""),
                clip = clip,
                behaviours = behaviours ?? new StateMachineBehaviour[0]
            });
        }

        /// <summary>
        /// Declares a transition with exit time and no condition (Unity builds these in the editor): once the
        /// state's normalized time reaches exitTime (1 is the end of its clip), the layer moves to the other state.
        /// </summary>
        public void AddTransition(string from, string to, float exitTime = 1f)
        {
            State source = FindState(Animator.StringToHash(from));
            source.exit = FindState(Animator.StringToHash(to));
            source.exitTime = exitTime;
        }

        /// <summary>Declares a parameter (Unity builds these in the editor).</summary>
        public void AddParameter(AnimatorControllerParameter parameter)
        {
            declared.Add(parameter);
        }

        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            AddParameter(new AnimatorControllerParameter { name = name, type = type });
        }

        internal virtual IList<State> States
        {
            get { return states; }
        }

        internal virtual IList<AnimatorControllerParameter> Parameters
        {
            get { return declared; }
        }

        /// <summary>The clip actually played for a state's own clip.</summary>
        internal virtual AnimationClip MapClip(AnimationClip clip)
        {
            return clip;
        }

        internal State FindState(int hash)
        {
            foreach (State s in States)
            {
                if (s.fullPathHash == hash || s.shortNameHash == hash) return s;
            }
            return null;
        }
    }
}

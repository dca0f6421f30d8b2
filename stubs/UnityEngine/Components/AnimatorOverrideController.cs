// Stand-in for UnityEngine.AnimatorOverrideController (Unity engine): another controller with some clips swapped.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimationClip, AnimationClip> overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The clip played instead of the original one; reading gives the original when none is set, null clears.</summary>
        public AnimationClip this[AnimationClip originalClip]
        {
            get
            {
                AnimationClip replacement;
                return overrides.TryGetValue(originalClip, out replacement) ? replacement : originalClip;
            }
            set
            {
                if (value == null) overrides.Remove(originalClip);
                else overrides[originalClip] = value;
            }
        }

        internal override IList<State> States
        {
            get { return runtimeAnimatorController == null ? new State[0] : runtimeAnimatorController.States; }
        }

        internal override IList<AnimatorControllerParameter> Parameters
        {
            get { return runtimeAnimatorController == null ? new AnimatorControllerParameter[0] : runtimeAnimatorController.Parameters; }
        }

        internal override AnimationClip MapClip(AnimationClip clip)
        {
            AnimationClip original = runtimeAnimatorController == null ? clip : runtimeAnimatorController.MapClip(clip);
            AnimationClip replacement;
            return overrides.TryGetValue(original, out replacement) ? replacement : original;
        }
    }
}

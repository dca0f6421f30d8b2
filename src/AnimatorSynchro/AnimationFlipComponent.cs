/*
 * Mirrors the target horizontally by negating its local X scale and finishes the step in the same
 * call, so running it twice restores the original facing.
 */
using UnityEngine;

namespace AnimatorSynchro
{
    public class AnimationFlipComponent : BaseAnimationSynchronizerComponent
    {
        protected override void Animate()
        {
            var objectScale = _targetObject.transform.localScale;
            _targetObject.transform.localScale = new Vector3(objectScale.x * -1, objectScale.y, objectScale.z);
            onAnimationEnd();
        }

        internal override void onAnimationEnd()
        {
            base.onAnimationEnd();
        }

        public override void ResetState()
        {
            base.ResetState();
        }
    }
}

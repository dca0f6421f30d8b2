/*
 * Toggles the target's particle system, stopping it when playing and starting it otherwise, and
 * finishes the step immediately.
 */
using UnityEngine;

namespace AnimatorSynchro
{
    public class AnimationParticleComponent : BaseAnimationSynchronizerComponent
    {
        private ParticleSystem _particle => _targetObject.GetComponent<ParticleSystem>();

        protected override void Animate()
        {
            if (_particle.isPlaying)
            {
                _particle.Stop();
            }
            else
            {
                _particle.Play();
            }
            onAnimationEnd();
        }
    }
}

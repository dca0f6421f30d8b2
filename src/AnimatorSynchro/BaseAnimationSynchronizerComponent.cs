/*
 * Base for synchronizer steps. StartAnimation marks the step started and calls the subclass's
 * Animate only when the patient's sex is enabled and the once-only rule allows it; otherwise it
 * finishes at once. Subclasses call onAnimationEnd when done. That sets hasFinished and records
 * the play. ResetState clears the started and played flags but leaves hasFinished set.
 */
using UnityEngine;

namespace AnimatorSynchro
{
    public abstract class BaseAnimationSynchronizerComponent : MonoBehaviour
    {
        [SerializeField] private bool isForMale = true;
        [SerializeField] private bool isForFemale = true;
        [SerializeField] private bool _canBePlayedOnlyOnce;
        [SerializeField] internal GameObject _targetObject;

        [HideInInspector]
        public bool hasFinished;
        [HideInInspector]
        public bool hasStarted;

        /// <summary>
        /// Set by every finish, including skipped ones. It blocks once-only steps until ResetState.
        /// </summary>
        private bool _hasBeenAlreadyPlayed;
        
        public void StartAnimation(CharacterGenerator.Sex patientSex)
        {
            hasStarted = true;
            if (_canBePlayedOnlyOnce && _hasBeenAlreadyPlayed)
            {
                onAnimationEnd();
                return;
            }

            // Any sex value that is neither Female nor Male, or is disabled here, reaches the else
            // branch and finishes without animating.
            if (patientSex == CharacterGenerator.Sex.Female && isForFemale)
            {
                Animate();
            }else if (patientSex == CharacterGenerator.Sex.Male && isForMale)
            {
                Animate();
            }
            else
            {
                onAnimationEnd();
            }
        }

        protected abstract void Animate();
        
        internal virtual void onAnimationEnd()
        {
            _hasBeenAlreadyPlayed = true;
            hasFinished = true;
        }

        public virtual void ResetState()
        {
            _hasBeenAlreadyPlayed = false;
            hasStarted = false;
        }
    }
}

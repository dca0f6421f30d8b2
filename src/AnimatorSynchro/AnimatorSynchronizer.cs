/*
 * Drives a treatment room's animation in two modes: an idle loop that fires random idle triggers
 * at random intervals, and a treatment loop that plays a list of animation steps in order and
 * wraps back to the first. StartIdleAnimation and StartTreatmentAnimation each stop both
 * coroutines, reset every step component and record the mode. When the object is inactive only the
 * mode is recorded, and OnEnable starts that mode once the object is enabled again. The idle loop
 * pauses its countdown after each trigger until IdleAnimationEnded is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace AnimatorSynchro
{
    public class AnimatorSynchronizer : MonoBehaviour
    {
        [Header("working data")] [SerializeField]
        private List<AnimationStep> _animationSteps;

        [SerializeField] private Animator _animator;
        [SerializeField] private string basicIdleTrigger;
        [SerializeField] private List<string> _idleTriggers;
        /// <summary>
        /// The idle wait is drawn with the float Random.Range between the min and max values, and
        /// the countdown subtracts Time.deltaTime from it, so both are in seconds.
        /// </summary>
        [SerializeField] private float _maxTimeBeetweenIdleStates;
        [SerializeField] private float _minTimeBeetweenIdleStates;

        [Header("idle data")] [SerializeField] private Transform _idlePosition;
        [SerializeField] private GameObject _worker;
        [SerializeField] private ParticleSystem _teleportStars;

        private AnimationClipEndEvent _animationClipEndEvent;
        /// <summary>
        /// Index into _animationSteps; IterateStep advances it and wraps it to 0.
        /// </summary>
        private int _currentStep;

        private bool _idleAnimationEnded;
        private Coroutine _idleCoroutine;
        /// <summary>
        /// Starts true, so the mode first remembered is idle.
        /// </summary>
        private bool _isInIdleState = true;
        private bool isInitialized;
        private Coroutine _treatmentCoroutine;

        /// <summary>
        /// Looked up with GetComponent on every access, and it must be on the same GameObject.
        /// </summary>
        private CharacterGenerator.RoomPatientController _patientController => gameObject.GetComponent<CharacterGenerator.RoomPatientController>();

        /// <summary>
        /// Unity stops a behaviour's coroutines when its object is deactivated, so each enable
        /// restarts the recorded mode; the first enable always starts idle.
        /// </summary>
        private void OnEnable()
        {
            if (!isInitialized)
            {
                StartIdleAnimation();
                return;
            }

            StopCoroutines();

            if (_isInIdleState)
            {
                StartIdleAnimation();
            }
            else
            {
                StartTreatmentAnimation();
            }
        }

        private void StopCoroutines()
        {
            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }

            if (_treatmentCoroutine != null)
            {
                StopCoroutine(_treatmentCoroutine);
            }
        }

        /// <summary>
        /// Always restarts from step 0 with freshly reset components.
        /// </summary>
        public void StartTreatmentAnimation()
        {
            StopCoroutines();
            _currentStep = 0;
            ResetAnimationStepsData();
            _isInIdleState = false;

            isInitialized = true;

            // Returning here keeps the recorded mode, so OnEnable starts it later.
            if (!gameObject.activeInHierarchy)
                return;

            _treatmentCoroutine = StartCoroutine(TreatmentAnimation());

            PlayTeleportStars();
        }

        public void StartIdleAnimation()
        {
            StopCoroutines();
            ResetAnimationStepsData();
            _isInIdleState = true;
            isInitialized = true;

            if (!gameObject.activeInHierarchy)
                return;

            _idleCoroutine = StartCoroutine(TreatmentRoomIdle());
        }

        private void PlayTeleportStars()
        {
            if (_teleportStars != null)
            {
                _teleportStars.Play();
            }
            else
            {
                Debug.LogError("there is no teleport stars attached in " + gameObject.transform.parent.name);
            }
        }

        /// <summary>
        /// ResetState is a full reset of each component, while ResetStep below only clears the
        /// started and finished flags.
        /// </summary>
        private void ResetAnimationStepsData()
        {
            if (_animationSteps == null)
            {
                return;
            }

            foreach (var step in _animationSteps)
            {
                foreach (var animationSynchronizer in step._synchronizedComponents)
                {
                    animationSynchronizer.ResetState();
                }
            }
        }

        /// <summary>
        /// Runs once per frame: it starts any component of the current step that has not started,
        /// and only when every component of the step has finished does it clear their flags and
        /// move on. With 3 steps, finishing index 2 goes back to 0.
        /// </summary>
        private IEnumerator TreatmentAnimation()
        {
            while (true)
            {
                var currentAnimationStep = _animationSteps[_currentStep];
                StartStepAnimations(currentAnimationStep);
                if (HasAllAnimationEnded(currentAnimationStep))
                {
                    ResetStep(currentAnimationStep);
                    IterateStep();
                }

                yield return new WaitForEndOfFrame();
            }
        }

        private void StartStepAnimations(AnimationStep step)
        {
            foreach (var animationSynchronizer in step._synchronizedComponents)
            {
                if (!animationSynchronizer.hasStarted)
                {
                    // Each component gets the current patient's sex when it starts.
                    animationSynchronizer.StartAnimation(_patientController.currentActivePatientSex);
                }
            }
        }

        private bool HasAllAnimationEnded(AnimationStep step)
        {
            foreach (var animationSynchronizer in step._synchronizedComponents)
            {
                if (!animationSynchronizer.hasFinished)
                    return false;
            }

            return true;
        }

        private void ResetStep(AnimationStep step)
        {
            foreach (var animationSynchronizer in step._synchronizedComponents)
            {
                animationSynchronizer.hasStarted = false;
                animationSynchronizer.hasFinished = false;
            }
        }

        private void IterateStep()
        {
            if (_currentStep < _animationSteps.Count - 1)
            {
                _currentStep++;
            }
            else
            {
                _currentStep = 0;
            }
        }

        /// <summary>
        /// Shows the stars, hides the patients, fires the basic idle trigger when an
        /// AnimationClipEndEvent is on the animator's object, and moves the worker to the idle
        /// transform's local position and scale. _idleAnimationEnded starts true, so the first
        /// countdown runs at once. With min 2 and max 5, a drawn wait of 3.4 fires a random trigger
        /// after about 3.4 seconds of frames, and the next countdown waits for IdleAnimationEnded.
        /// An empty trigger list fires nothing.
        /// </summary>
        private IEnumerator TreatmentRoomIdle()
        {
            PlayTeleportStars();
            _animationClipEndEvent = _animator.gameObject.GetComponent<AnimationClipEndEvent>();
            _patientController.DeactivatePatients();
            if (_animationClipEndEvent != null)
            {
                _animationClipEndEvent.InitializeIdleAnimations(
                    basicIdleTrigger, // basicIdleTrigger, - basic idle trigger during patient appear anim
                    this);
                _animator.SetTrigger(basicIdleTrigger);
            }

            _worker.transform.localPosition = _idlePosition.transform.localPosition;
            _worker.transform.localScale = _idlePosition.transform.localScale;

            var waitTime = RandomizeIdleTime();
            _idleAnimationEnded = true;
            while (true)
            {
                if (_idleTriggers.Count != 0)
                {
                    if (_idleAnimationEnded && waitTime <= 0f)
                    {
                        // Clears every idle trigger first, so only the newly chosen trigger is
                        // set.
                        ResetAllIdleTriggers();
                        _idleAnimationEnded = false;
                        _animator.SetTrigger(RandomizeIdleTrigger());
                        waitTime = RandomizeIdleTime();
                    }

                    if (_idleAnimationEnded)
                    {
                        waitTime -= Time.deltaTime;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }

        private string RandomizeIdleTrigger()
        {
            var random = Random.Range(0, _idleTriggers.Count);
            return _idleTriggers[random];
        }

        private float RandomizeIdleTime()
        {
            return Random.Range(_minTimeBeetweenIdleStates, _maxTimeBeetweenIdleStates);
        }

        public void IdleAnimationEnded()
        {
            _idleAnimationEnded = true;
        }


        private void ResetAllIdleTriggers()
        {
            var animator = _animator;

            foreach (var trigger in _idleTriggers)
            {
                animator.ResetTrigger(trigger);
            }
        }
    }
}

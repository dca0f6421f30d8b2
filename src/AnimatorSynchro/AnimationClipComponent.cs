/*
 * Runs an animator trigger as one synchronized step. Animate fetches the Animator and
 * AnimationClipEndEvent from the target and sets the trigger at once or after a delay. An instant
 * step then finishes immediately. Any other step registers with the end-event component, which
 * finishes it when the destination animation reports its start or end. A disabled animator
 * finishes the step at once.
 */
using System.Collections;
using UnityEngine;

namespace AnimatorSynchro
{
    public class AnimationClipComponent : BaseAnimationSynchronizerComponent
    {
        private Animator _animator;
        private AnimationClip _currentClip;
        private AnimationClipEndEvent _endComponent;

        [SerializeField] private bool isPlayingForward = true;
        [SerializeField] private bool _isInstant;

        [SerializeField] string _triggerName;
        private Coroutine _waitForTrigger;
        [SerializeField] private float _waitingTime;


        protected override void Animate()
        {
            _animator = _targetObject.GetComponent<Animator>();
            _endComponent = _targetObject.GetComponent<AnimationClipEndEvent>();
            if (!_animator.isActiveAndEnabled)
            {
                onAnimationEnd();
                return;
            }

            // Only an exact zero sets the trigger in this frame; any other value goes through the
            // per-frame countdown.
            if (_waitingTime == 0f)
            {
                SetTrigger();
            }
            else
            {
                _waitForTrigger = StartCoroutine(waiter());
            }
        }

        private void ResetAllCurrentTriggers()
        {
            foreach (var param in _animator.parameters)
            {
                _animator.ResetTrigger(param.name);
            }
        }

        private IEnumerator waiter()
        {
            float currentTime = _waitingTime;
            // The trigger fires on the first frame the countdown drops below zero, and the loop
            // then ends at its next check. For example, 0.5 s with 0.2 s frames goes 0.3, 0.1,
            // then -0.1, which sets the trigger on the third frame.
            while (currentTime >= 0f)
            {
                currentTime -= Time.deltaTime;
                if (currentTime < 0f)
                {
                    SetTrigger();
                }

                yield return null;
            }
        }

        private void SetTrigger()
        {
            _animator.SetTrigger(_triggerName);
            if (_isInstant)
            {
                onAnimationEnd();
            }
            else
            {
                InitializeEndEvent();
            }
        }

        private void InitializeEndEvent()
        {
            if (_endComponent == null)
            {
                // Building this message reads the target's grandparent, so the target must sit at
                // least two levels below another object.
                Debug.LogError("no AnimationClipEndEvent script attached to " + _targetObject.transform.parent.parent.name + " object");
                onAnimationEnd();
                return;
            }

            // isPlayingForward picks which event finishes the step: forward waits for the
            // destination's end, and otherwise it waits for the destination's start.
            _endComponent.Initialize(this, _triggerName, isPlayingForward);
        }

        public override void ResetState()
        {
            base.ResetState();
            // Clearing the end-event registrations keeps a pending animation event from finishing
            // this step after the reset.
            if (_endComponent != null)
            {
                _endComponent.ResetEndEvents();
            }
        }
    }
}

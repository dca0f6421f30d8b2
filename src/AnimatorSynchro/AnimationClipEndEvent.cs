/*
 * Links animation events on this object to synchronizer steps. The serialized trigger and
 * destination lists are paired by index into a lazily built map. Initialize registers a step under
 * the destination name of its trigger. AnimationStart and AnimationEnd receive an animation name,
 * finish the step waiting on that name, and drop it. In idle mode, every ended animation other
 * than the default idle is reported to an AnimatorSynchronizer.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace AnimatorSynchro
{
    public class AnimationClipEndEvent : MonoBehaviour
    {
        private Dictionary<string, BaseAnimationSynchronizerComponent> _waitingEndEvents = new Dictionary<string, BaseAnimationSynchronizerComponent>();
        private Dictionary<string, BaseAnimationSynchronizerComponent> _waitingStartEvents = new Dictionary<string, BaseAnimationSynchronizerComponent>();

        [SerializeField] private List<string> _destinations;

        private AnimatorSynchronizer _synchronizer;

        [SerializeField] private List<string> _triggers;

        private Dictionary<string, string> _TriggersAndTheirDestinations;

        /// <summary>
        /// The map is built on first access and cached after that. When a trigger appears more than
        /// once, its first destination wins. For example, triggers [A, B, A] with destinations [X,
        /// Y, Z] give A→X and B→Y.
        /// </summary>
        private Dictionary<string, string> _triggerAndTheirDestinations
        {
            get
            {
                if (_TriggersAndTheirDestinations == null)
                {
                    _TriggersAndTheirDestinations = new Dictionary<string, string>();
                }
                else
                {
                    return _TriggersAndTheirDestinations;
                }

                if (_triggers.Count != _destinations.Count)
                {
                    throw new Exception("triggers != destinations");
                }

                for (int i = 0; i < _triggers.Count; i++)
                {
                    if (_TriggersAndTheirDestinations.ContainsKey(_triggers[i])) continue;
                    _TriggersAndTheirDestinations.Add(_triggers[i], _destinations[i]);
                }

                return _TriggersAndTheirDestinations;
            }
        }

        private string defaultIdleAnim;
        private bool isIdleAnimations;

        public void Initialize(BaseAnimationSynchronizerComponent parent, string triggerName, bool isPlayingForward)
        {
            // A trigger with no mapped destination registers nothing, so this component never
            // finishes that caller's step.
            if (!_triggerAndTheirDestinations.ContainsKey(triggerName)) return;

            // Any step registration switches idle mode off until InitializeIdleAnimations runs
            // again.
            isIdleAnimations = false;

            if (isPlayingForward)
            {
                // Each destination holds one waiting step. A second step that targets the same
                // destination while the first still waits is not added.
                if (!_waitingEndEvents.ContainsKey(_triggerAndTheirDestinations[triggerName]))
                {
                    _waitingEndEvents.Add(_triggerAndTheirDestinations[triggerName], parent);
                }
            }
            else
            {
                if (!_waitingStartEvents.ContainsKey(_triggerAndTheirDestinations[triggerName]))
                {
                    _waitingStartEvents.Add(_triggerAndTheirDestinations[triggerName], parent);
                }
            }
        }

        #region unity events
        private void AnimationStart(string animName)
        {
            if (!_waitingStartEvents.ContainsKey(animName)) return;
            // The step is finished before its entry is removed, and each registration fires once.
            _waitingStartEvents[animName].onAnimationEnd();
            _waitingStartEvents.Remove(animName);
        }

        private void AnimationEnd(string animName)
        {
            // In idle mode each ended animation first goes to the idle handler and is then checked
            // against the waiting steps.
            if (isIdleAnimations) IdleAnimationsEndHandler(animName);

            if (!_waitingEndEvents.ContainsKey(animName)) return;
            _waitingEndEvents[animName].onAnimationEnd();
            _waitingEndEvents.Remove(animName);
        }

        public void ResetEndEvents()
        {
            _waitingEndEvents.Clear();
            _waitingStartEvents.Clear();
        }

        #endregion

        #region idle animations events

        public void InitializeIdleAnimations(string defaultIdleTrigger, AnimatorSynchronizer synchronizer)
        {
            // When the trigger is unknown, the error is logged and the idle state and synchronizer
            // stay as they were.
            if (!_triggerAndTheirDestinations.ContainsKey(defaultIdleTrigger))
            {
                Debug.LogError("there is no such trigger key in attached animator " + defaultIdleTrigger);
                return;
            }
            _synchronizer = synchronizer;
            isIdleAnimations = true;
            defaultIdleAnim = _triggerAndTheirDestinations[defaultIdleTrigger];
        }

        public void IdleAnimationsEndHandler(string animName)
        {
            // Only the default idle animation ends silently; the end of any other animation
            // notifies the synchronizer.
            if (animName == defaultIdleAnim) return;
            _synchronizer.IdleAnimationEnded();
        }

        #endregion

    }
}

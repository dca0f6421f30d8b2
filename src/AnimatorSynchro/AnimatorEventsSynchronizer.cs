/*
 * Forwards named animation events to other animators: CustomEvent finds the first configured entry
 * with a matching event name and sets that entry's trigger on its animator. A name with no entry
 * does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace AnimatorSynchro
{
    public class AnimatorEventsSynchronizer : MonoBehaviour
    {
        [SerializeField] private List<AnimatorEvents> _animatorEvents;

        public void CustomEvent(string eventName)
        {
            foreach (var currentEvent in _animatorEvents)
            {
                if (currentEvent.eventName == eventName)
                {
                    currentEvent.animator.SetTrigger(currentEvent.triggerName);
                    return;
                }
            }
        }
    }
}

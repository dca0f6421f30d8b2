/*
 * Serializable record pairing an event name with an Animator and a trigger name.
 */
using System;
using UnityEngine;

namespace AnimatorSynchro
{
    [Serializable]
    public struct AnimatorEvents
    {
        public string eventName;
        public Animator animator;
        public string triggerName;
    }
}

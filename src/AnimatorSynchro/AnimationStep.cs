/*
 * Serializable struct that groups a list of synchronizer components into one animation step.
 */
using System;
using System.Collections.Generic;

namespace AnimatorSynchro
{
    [Serializable]
    public struct AnimationStep
    {
        public List<BaseAnimationSynchronizerComponent> _synchronizedComponents;
    }
}

/*
 * Yields either an inline AnimationCurve or the one in an AnimationCurveVariable asset, chosen by
 * UseConstant (default true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class AnimationCurveReference
    {
        public AnimationCurve ConstantValue;
        public AnimationCurveVariable Variable;
        public bool UseConstant = true;

        public AnimationCurve Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

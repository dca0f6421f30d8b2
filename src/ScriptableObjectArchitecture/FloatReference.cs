/*
 * Yields an inline float or the one in a FloatVariable asset, chosen by UseConstant (default
 * true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class FloatReference
    {
        public float ConstantValue;
        public FloatVariable Variable;
        public bool UseConstant = true;

        public float Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

/*
 * Yields an inline Color or the one in a ColourVariable asset, chosen by UseConstant (default
 * true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class ColourReference
    {
        public Color ConstantValue;
        public ColourVariable Variable;
        public bool UseConstant = true;

        public Color Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

/*
 * Yields an inline Vector2 or the one in a Vector2Variable asset, chosen by UseConstant (default
 * true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class Vector2Reference
    {
        public Vector2 ConstantValue;
        public Vector2Variable Variable;
        public bool UseConstant = true;

        public Vector2 Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

/*
 * Yields either an inline UIMargin or the one in a UIMarginVariable asset, chosen by UseConstant
 * (default true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class UIMarginReference
    {
        public UIMargin ConstantValue;
        public UIMarginVariable Variable;
        public bool UseConstant = true;

        public UIMargin Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

/*
 * Yields either an inline Material or the one in a MaterialVariable asset, chosen by UseConstant
 * (default true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class MaterialReference
    {
        public Material ConstantValue;
        public MaterialVariable Variable;
        public bool UseConstant = true;

        public Material Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

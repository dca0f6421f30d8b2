/*
 * Yields an inline Sprite or the one in a SpriteVariable asset, chosen by UseConstant (default
 * true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class SpriteReference
    {
        public Sprite ConstantValue;
        public SpriteVariable Variable;
        public bool UseConstant = true;

        public Sprite Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

/*
 * Yields either an inline AudioSetting or the one in an AudioClipVariable asset, chosen by
 * UseConstant (default true).
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public class AudioClipReference
    {
        public AudioSetting ConstantValue;
        public AudioClipVariable Variable;
        public bool UseConstant = true;

        public AudioSetting Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}

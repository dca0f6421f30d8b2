/*
 * Asset holding a single AnimationCurve that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "AnimationCurve",
        menuName  = "ScripObjArch/AnimationCurve")]
    public class AnimationCurveVariable : ScriptableObject
    {
        public AnimationCurve Value;
    }
}

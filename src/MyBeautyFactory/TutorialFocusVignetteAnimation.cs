/*
 * Asset type, creatable from the Assets menu, that pairs a curve type with the curve used for a
 * tutorial vignette step.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    [CreateAssetMenu(fileName = "TutorialFocusVignetteAnimation", menuName = "TutorialFocusVignetteAnimation", order = 5)]
    public class TutorialFocusVignetteAnimation : ScriptableObject
    {
        public TutorialFocusVignetteAnimationCurveType animationCurveType;
        public AnimationCurve stepAnimationCurve;
    }
}

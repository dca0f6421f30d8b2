/*
 * Plain data for one vignette step: a target rectangle, a curve type, and the strategy that
 * applies the step to the UI.
 */
using System;
using UnityEngine;

namespace MyBeautyFactory
{
    [Serializable]
    public class TutorialFocusVignetteAnimationUnit
    {
        public Rect rect;

        public TutorialFocusVignetteAnimationCurveType animationType;
    }

    public class TutorialFocusVignetteData
    {
        public TutorialFocusVignetteViewStrategy tutorialFocusVignetteViewStrategy;
        public TutorialFocusVignetteAnimationUnit tutorialVignetteAnimationUnit;
    }
}

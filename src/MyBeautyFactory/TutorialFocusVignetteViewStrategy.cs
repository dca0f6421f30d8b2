/*
 * Applies vignette data by starting a move to the data's animation unit.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialFocusVignetteViewStrategy 
    {
        public void SetView(TutorialFocusVignetteData data, TutorialFocusVignetteUI panel)
        {
            panel.MoveToNextHighlightPoint(data.tutorialVignetteAnimationUnit);
        }
    }
}

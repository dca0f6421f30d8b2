/*
 * A feature setter for the text outline. When active, it writes the colour and thickness to the
 * font material and then enables the outline keyword. When inactive, it only disables the keyword
 * and leaves the earlier values in the material.
 */
using ScriptableObjectArchitecture;

namespace SimpleUI
{
    public class TMProOutlineSetter : TMProFeatureSetter
    {
        [UnityEngine.SerializeField]
        private FloatReference thickness;
        [UnityEngine.SerializeField]
        private ColourReference outlineColour;
        [UnityEngine.SerializeField]
        private bool outlineActive = true;

        protected override void SetFeature()
        {
            if (outlineActive)
            {
                target.SetTMProUGUITextOutlineColor(outlineColour.Value);
                target.SetTMProUGUITextOutlineThickness(thickness.Value);
            }
            target.SetTMProUGUITextOutlineActive(outlineActive);
        }
    }
}

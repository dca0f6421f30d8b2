/*
 * A feature setter that applies a referenced colour to the text. Only when the text reports
 * isUsingBold does it replace the font style, with Bold or Normal according to the flag.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace SimpleUI
{
    public class TMProFaceColourSetter : TMProFeatureSetter
    {
        [SerializeField]
        private ColourReference faceColour;
        [SerializeField]
        private bool isBold;

        protected override void SetFeature()
        {
            target.SetTMProUGUITextFaceColor(faceColour.Value);
            if (target.isUsingBold)
            {
                target.fontStyle = isBold ? TMPro.FontStyles.Bold : TMPro.FontStyles.Normal;
            }
        }
    }
}

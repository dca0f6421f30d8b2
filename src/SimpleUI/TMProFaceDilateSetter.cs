/*
 * A feature setter that writes a referenced face dilate to the font material and always turns the
 * outline keyword off.
 */
using ScriptableObjectArchitecture;

namespace SimpleUI
{
    public class TMProFaceDilateSetter : TMProFeatureSetter
    {
        [UnityEngine.SerializeField]
        private FloatReference faceDilate;

        protected override void SetFeature()
        {
            target.SetTMProUGUITextFaceDilate(faceDilate.Value);
            target.SetTMProUGUITextOutlineActive(false);
        }
    }
}

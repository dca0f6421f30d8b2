/*
 * A feature setter for the text underlay. It sets the underlay keyword from the flag and, only
 * when the underlay is active, writes the colour, dilate and offset to the font material. An
 * inactive setter leaves those values as they were.
 */
using ScriptableObjectArchitecture;

namespace SimpleUI
{
	public class TMProUnderlaySetter : TMProFeatureSetter
	{
		[UnityEngine.SerializeField]
		private FloatReference dilate;
		[UnityEngine.SerializeField]
		private Vector2Reference offset;
		[UnityEngine.SerializeField]
		private ColourReference underlayColour;
		[UnityEngine.SerializeField]
		private bool underlayActive = true;

		protected override void SetFeature()
		{
			target.SetTMProUGUITextUnderlayActive(underlayActive);
			if (!underlayActive)
			{
				return;
			}
			target.SetTMProUGUITextUnderlayColor(underlayColour.Value);
			target.SetTMProUGUITextUnderlayDilate(dilate.Value);
			target.SetTMProUGUITextUnderlayOffset(offset.Value);
		}
	}
}

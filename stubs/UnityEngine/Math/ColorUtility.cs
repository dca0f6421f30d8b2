// Stand-in for UnityEngine.ColorUtility (Unity engine): colours to HTML hex strings.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>"RRGGBBAA" in upper-case hex, each channel clamped to 0..1 and rounded to a byte.</summary>
        public static string ToHtmlStringRGBA(Color color)
        {
            return ToByte(color.r).ToString("X2", CultureInfo.InvariantCulture)
                + ToByte(color.g).ToString("X2", CultureInfo.InvariantCulture)
                + ToByte(color.b).ToString("X2", CultureInfo.InvariantCulture)
                + ToByte(color.a).ToString("X2", CultureInfo.InvariantCulture);
        }

        static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}

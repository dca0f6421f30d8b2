/*
 * Turns newlines into spaces, then merges each pair of spaces into one.
 */
namespace SimpleUI
{
    public static class TextHelper
    {
        public static string RemoveNewLines(string toChange)
        {
            return toChange.Replace("\n", " ").Replace("  ", " ");
        }
    }
}

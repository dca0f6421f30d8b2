// Stand-in for Crosstales.BWF.Manager.BWFManager (Bad Word Filter): masks the whole words of a small built-in list.
using System.Linq;
using System.Text.RegularExpressions;

namespace Crosstales.BWF.Manager
{
    public static class BWFManager
    {
        private static readonly string[] BadWords =
        {
            "arse", "arsehole", "asshole", "bastard", "bitch", "bollocks", "cunt", "dick",
            "fuck", "fucker", "fucking", "motherfucker", "shit", "shitty", "wanker"
        };

        private static readonly Regex BadWordPattern = new Regex(
            @"\b(?:" + string.Join("|", BadWords.Select(Regex.Escape)) + @")\b",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>Each listed word, in any case, becomes asterisks of the same length.</summary>
        public static string ReplaceAll(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return BadWordPattern.Replace(text, match => new string('*', match.Length));
        }
    }
}

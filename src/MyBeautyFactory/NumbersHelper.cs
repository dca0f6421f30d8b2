using System.Text;

namespace MyBeautyFactory
{
    /// <summary>
    /// Number formatting for the UI.
    /// </summary>
    public static class NumbersHelper
    {
        private static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] romanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        /// <summary>
        /// Roman numeral of a positive number, e.g. 4 gives "IV"; zero or less gives an empty string.
        /// </summary>
        public static string ToRoman(int number)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < romanValues.Length && number > 0; i++)
            {
                while (number >= romanValues[i])
                {
                    builder.Append(romanSymbols[i]);
                    number -= romanValues[i];
                }
            }
            return builder.ToString();
        }
    }
}

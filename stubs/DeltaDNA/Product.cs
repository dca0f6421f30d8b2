// Stand-in for DeltaDNA.Product<T> and Product (DeltaDNA SDK): the real-currency part of a transaction, with ISO 4217 minor-unit conversion.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Product<T> : IEventParamSource where T : Product<T>
    {
        // ISO 4217 currencies whose minor unit is not the usual two digits.
        private static readonly HashSet<string> NoMinorUnit = new HashSet<string>
        {
            "BIF", "CLP", "DJF", "GNF", "ISK", "JPY", "KMF", "KRW", "PYG", "RWF", "UGX", "UYI", "VND", "VUV", "XAF", "XOF", "XPF"
        };

        private static readonly HashSet<string> ThreeDigitMinorUnit = new HashSet<string>
        {
            "BHD", "IQD", "JOD", "KWD", "LYD", "OMR", "TND"
        };

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public T SetRealCurrency(string type, int amount)
        {
            values["realCurrency"] = new Dictionary<string, object>
            {
                { "realCurrencyType", type },
                { "realCurrencyAmount", amount }
            };
            return (T)this;
        }

        /// <summary>Converts a price in major units (4.99 USD) to the integer minor units the SDK reports (499).</summary>
        public static int ConvertCurrency(string code, decimal value)
        {
            string upper = code == null ? string.Empty : code.ToUpperInvariant();
            int digits = NoMinorUnit.Contains(upper) ? 0 : ThreeDigitMinorUnit.Contains(upper) ? 3 : 2;
            decimal scaled = value;
            for (int i = 0; i < digits; i++)
            {
                scaled *= 10m;
            }
            return decimal.ToInt32(Math.Round(scaled, MidpointRounding.AwayFromZero));
        }

        Dictionary<string, object> IEventParamSource.ToParams()
        {
            return values;
        }
    }

    public class Product : Product<Product>
    {
    }
}

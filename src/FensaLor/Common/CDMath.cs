/*
 * Parses text into nullable numbers. GetDouble returns null for empty input and adjusts the
 * decimal separator under the fr-FR culture. It then tries a plain parse in the current culture;
 * if that fails, it splits on the letter E and raises the first piece to the power of the second.
 * GetDecimal runs GetDouble and converts the result to decimal.
 */
using System;
using System.Globalization;

namespace FensaLor.Common
{
    public class CDMath
    {
        private const char _excelPower = 'E';

        public static decimal? GetDecimal(string entry, CultureInfo cultureInfo = null)
        {
            var result = GetDouble(entry);
            // Null from GetDouble stays null; a double outside the decimal range makes
            // Convert.ToDecimal throw OverflowException.
            return result.HasValue ? (cultureInfo != null ? Convert.ToDecimal(result.Value, cultureInfo) : Convert.ToDecimal(result)) : (decimal?)null;
        }

        /// <summary>
        /// Converts a text entry to a double.
        /// Returns null when the entry is empty or cannot be converted.
        /// </summary>
        /// <param name="entry">text to convert</param>
        /// <returns>double value or null if it cannot be converted</returns>
        public static double? GetDouble(string entry)
        {
            if (string.IsNullOrEmpty(entry))
            {
                return null;
            }

            // under the fr-FR culture the decimal point is turned into a comma
            if (CultureInfo.CurrentCulture.Name == "fr-FR")
            {
                // Under fr-FR every '.' becomes ',' before parsing, so "1.5" reads as one and a
                // half rather than failing in that culture.
                entry = entry.Replace(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0],
                                      CultureInfo.GetCultureInfo("fr-FR").NumberFormat.NumberDecimalSeparator[0]);
            }

            // a leading separator gets a "0" prefix, e.g. ",5" becomes "0,5"
            if (entry.StartsWith(','.ToString()) || entry.StartsWith('.'.ToString()))
            {
                entry = "0" + entry;
            }

            double dvalue;

            if (double.TryParse(entry, out dvalue))
            {
                return dvalue;
            }

            // The split is case-sensitive on 'E' only, and when more than two pieces come out only
            // the first two are used.
            var values = entry.Split(new[] { _excelPower });
            if (values.Length > 1)
            {
                double s1 = 0.0;
                double s2 = 0.0;
                if (double.TryParse(values[0], out s1) && double.TryParse(values[1], out s2))
                {
                    return Math.Pow(s1, s2);
                }
            }
            return null;
        }
    }
}

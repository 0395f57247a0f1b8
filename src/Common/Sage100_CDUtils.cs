/*
 * Rewrites date text as six digits, and holds a maximum field length.
 */
using System;
using System.Globalization;


namespace Common
{
    public static class CDSage100Extension
    {
        public static string ToSage100DateFormat(this string entry)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(entry))
            {
                // The entry is parsed in the current culture and written as day, month and
                // two-digit year; text that is not a date throws FormatException.
                result = Convert.ToDateTime(entry).ToString("ddMMyy", CultureInfo.InvariantCulture);
            }
            return result;
        }
    }


    public static class SageConst
    {
        /// <summary>
        /// Le champ libelle n'est qu'un varchar pas forcément AN
        /// => Mise à jour de la taille max de ce champ
        /// </summary>
        public static int Statement_Libelle_MaxSize = 35;
    }


}

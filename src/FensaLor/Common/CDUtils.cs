/*
 * Small configuration and text helpers: one copies a name/value configuration section into a
 * dictionary, and one builds a run of spaces.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace FensaLor.Common
{
    public class CDUtils
    {
        public static Dictionary<string, string> GetSection(string customSectionName)
        {
            var result = new Dictionary<string, string>();
            // A missing section, or one whose handler returns something other than a
            // NameValueCollection, yields an empty dictionary.
            var section = ConfigurationManager.GetSection(customSectionName) as NameValueCollection;

            if (section != null)
            {
                foreach (var key in section.AllKeys)
                {
                    // AllKeys holds no duplicates, so Add never collides; a key listed several
                    // times comes back as its values joined with commas.
                    result.Add(key, section[key]);
                }
            }
            return result;
        }

        public static string SetBlanks(int nbBlank)
        {
            string blanks = string.Empty;
            // Zero or a negative count returns an empty string; a count of 3 gives three spaces.
            for (int _iblk = 0; _iblk < nbBlank; _iblk++)
            {
                blanks += ' ';
            }
            return blanks;
        }

    }
}

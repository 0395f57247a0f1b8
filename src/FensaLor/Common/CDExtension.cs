/*
 * Extension and helper methods for the program. Two compare the public properties of two objects
 * by reflection, and two search an object graph depth-first for property values. The rest are
 * small conversions for streams, dates, directory and file names, string cleanup, culture-aware
 * decimal formatting and running sums. Each method stands alone. The reflection methods compare
 * values through ToString, and the graph searches recurse into class-typed and list-typed
 * properties. The two regex patterns are shared constants, and a new Regex is built from them on
 * each call.
 */
namespace FensaLor.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class CDExtension
    {
        /// <summary>
        /// Matches any single character that is not an ASCII letter or digit, so accented letters,
        /// spaces and punctuation all count as special.
        /// </summary>
        private const string _withoutSpecialCharRegexString = @"[^a-zA-Z0-9]";
        /// <summary>
        /// One or more ASCII digits spanning the whole string, so "007" passes; because $ also
        /// matches before a final newline, "123\n" passes too.
        /// </summary>
        private const string _numericalPositiveRegexString = @"^[0-9]+$";
        /// <summary>
        /// Filters only when condition is true; otherwise the source itself comes back unfiltered,
        /// and execution stays deferred either way.
        /// </summary>
        public static IEnumerable<TSource> WhereIf<TSource>(this IEnumerable<TSource> source, bool condition, Func<TSource, bool> predicate)
        {
            return condition ? source.Where(predicate) : source;
        }

        /// <summary>
        /// Same test as CompareAllObjectProperties without the whitelist, but it returns an empty
        /// list rather than null when nothing differs.
        /// </summary>
        public static IEnumerable<string> CompareAllObjectProperties_old<T>(this T obj, T obj2, List<string> propertyNameToExcludeSet) where T : class
        {
            return typeof(T)
                    .GetProperties()
                    .Select(propertyInfo => new
                    {
                        propertyInfo,
                        val1 = propertyInfo.GetValue(obj, null)
                    })
                    .Select(withValue1 => new
                    {
                        withValue1,
                        val2 = withValue1.propertyInfo.GetValue(obj2, null)
                    })
                    .Where(withValues => withValues.withValue1.val1 != null &&
                                         withValues.val2 != null &&
                                         withValues.withValue1.val1.ToString() != withValues.val2.ToString() &&
                                         ((propertyNameToExcludeSet == null) || (!propertyNameToExcludeSet.Contains(withValues.withValue1.propertyInfo.Name))))
                    .Select(withValues => withValues.withValue1.propertyInfo.Name).ToList();
        }

        /// <summary>
        /// Lists the public properties of the static type T whose values differ by ToString, with
        /// exclusions winning over the optional whitelist. A property counts only when both values
        /// are non-null, so null versus a value is never a difference. Reference values without a
        /// ToString override compare equal by type name. Example: A = 1 vs 2 and B = null vs "x"
        /// yields ["A"].
        /// </summary>
        public static IEnumerable<string> CompareAllObjectProperties<T>(this T obj, T obj2, List<string> propertyNameToExcludeSet, List<string> propertyNameToCompareSet = null) where T : class
        {
            var properties = typeof(T)
                 .GetProperties();


            var differencesPropertyNameSet = new List<string>();

            foreach (var propertyInfo in properties)
            {
                if (propertyNameToExcludeSet == null || !propertyNameToExcludeSet.Contains(propertyInfo.Name))
                {
                    if (propertyNameToCompareSet == null || propertyNameToCompareSet.Contains(propertyInfo.Name))
                    {
                        var val1 = propertyInfo.GetValue(obj, null);
                        var val2 = propertyInfo.GetValue(obj2, null);
                        if (val1 != null && val2 != null &&
                            val1.ToString() != val2.ToString())
                        {
                            differencesPropertyNameSet.Add(propertyInfo.Name);
                        }
                    }
                }

            }

            // Callers get null, not an empty sequence, when no property differs, so they must
            // null-check before enumerating.
            if (differencesPropertyNameSet != null && differencesPropertyNameSet.Any())
            {
                return differencesPropertyNameSet;
            }

            return null;
        }

        /// <summary>
        /// For each reference entry, searches obj and every object reachable through its
        /// class-typed properties and list items. It looks for a property with that name and string
        /// value on an object whose runtime type name equals objectName. Each hit becomes a new
        /// entry with HasMatched set and the found value, and the reference entries are not
        /// modified here. Returns null only for a null reference array; the recursive calls pass
        /// one-element arrays, so they never get null.
        /// </summary>
        public static IEnumerable<CDPropertyValueName> FindAllPropertyValueNameSetByPropertyNameSetAndParentType<T>(this T obj, CDPropertyValueName[] propertyValueNameRefSet, string objectName)
        {
            if (propertyValueNameRefSet == null)
            {
                return null;
            }

            var i = 0;
            var propertyValueNameToSetReturn = new List<CDPropertyValueName>();
            // Properties come from the runtime type, not T, so recursed values expose their real
            // members.
            var properties = obj.GetType().GetProperties();
            var compareObjectName = obj.GetType().Name;
            var count = propertyValueNameRefSet.Count();
            while (i < count)
            { 
                var propertyValueNameRef = propertyValueNameRefSet[i];
                var j = 0;

                // An entry that already reports HasMatched is not scanned and yields nothing.
                while (j < properties.Length && !propertyValueNameRef.HasMatched)
                {

                    var currentPropertyInfo = properties[j];
                    j++;
                    if (currentPropertyInfo == null) continue;

                    var val1 = currentPropertyInfo.GetValue(obj, null);

                    // The `as string` cast gives null for non-string values, so a non-string
                    // property matches only when the reference value is null. Example: with
                    // objectName "Line", a root of another type never matches directly, but its
                    // list of Line items is searched below and can match there.
                    if (currentPropertyInfo.Name == propertyValueNameRef.ROPV_PropertyName && val1 as string == propertyValueNameRef.ROPV_PropertyValue && compareObjectName == objectName)
                    {

                        propertyValueNameToSetReturn.Add(new CDPropertyValueName()
                        {
                            HasMatched = true,
                            ROPV_PropertyName = propertyValueNameRef.ROPV_PropertyName,
                            ROPV_PropertyValue = val1 == null ? string.Empty : val1.ToString()
                        });
                        // Ends the scan of this object after a direct hit. Hits already collected
                        // from earlier properties are kept, so one entry can yield several
                        // results.
                        break;
                    }

                    // String, and properties declared as object, are not recursed, since both are
                    // assignable from string; every other class type is.
                    if (currentPropertyInfo.PropertyType.IsClass && !currentPropertyInfo.PropertyType.IsAssignableFrom(typeof(string)))
                    {
                        // Lists are walked item by item, skipping null items, and each item is
                        // searched for the current entry alone.
                        if (val1 is IList)
                        {
                            foreach (var item in (IList)val1)
                            {
                                if (item == null) continue;
                                var res = FindAllPropertyValueNameSetByPropertyNameSetAndParentType(item, new[] { propertyValueNameRef }, objectName);
                                if (res.Any())
                                {
                                    propertyValueNameToSetReturn.AddRange(res.ToList());
                                }
                            }

                        }
                        else if (val1 != null)
                        {
                            var res = FindAllPropertyValueNameSetByPropertyNameSetAndParentType(val1, new[] { propertyValueNameRef }, objectName);
                            if (res.Any())
                            {
                                propertyValueNameToSetReturn.AddRange(res.ToList());
                            }
                        }
                    }
                }
                // AllCompleted is checked on the whole reference array after each entry, and the
                // remaining entries are skipped once it returns true.
                if (propertyValueNameRefSet.AllCompleted())
                {
                    return propertyValueNameToSetReturn;
                }

                i++;
            }
            return propertyValueNameToSetReturn;
        }

        /// <summary>
        /// Depth-first search for the first property named propertyName on an object whose runtime
        /// type name equals objectName, returning its value as text. An empty result covers both
        /// "not found" and "found with a null or empty value". In nested calls an empty match lets
        /// the search continue, so a later non-empty match can win.
        /// </summary>
        public static string GetFirstValueByPropertyNameAndParentType<T>(this T obj, string propertyName, string objectName)
        {
            string valueToReturn = string.Empty;

            int j = 0;
            var properties = obj.GetType().GetProperties();
            var compareObjectName = obj.GetType().Name;
            while (j < properties.Length)
            {

                var currentPropertyInfo = properties[j];
                j++;
                if (currentPropertyInfo == null) continue;

                var val1 = currentPropertyInfo.GetValue(obj, null);

                // The name test runs before recursion, so a direct match beats anything nested in
                // later properties; properties listed earlier have already been searched.
                if (currentPropertyInfo.Name == propertyName && compareObjectName == objectName)
                {

                    return val1 == null ? string.Empty : val1.ToString();
                }

                if (currentPropertyInfo.PropertyType.IsClass && !currentPropertyInfo.PropertyType.IsAssignableFrom(typeof(string)))
                {
                    if (val1 is IList)
                    {
                        foreach (var item in (IList)val1)
                        {
                            if (item == null) continue;
                            valueToReturn = GetFirstValueByPropertyNameAndParentType(item, propertyName, objectName);
                            if (!string.IsNullOrEmpty(valueToReturn)) return valueToReturn;
                        }

                    }
                    else if (val1 != null)
                    {
                        valueToReturn = GetFirstValueByPropertyNameAndParentType(val1, propertyName, objectName);
                        if (!string.IsNullOrEmpty(valueToReturn)) return valueToReturn;
                    }
                }
            }
            return valueToReturn;
        }

        /// <summary>
        /// Returns a fixed heading ending in Environment.NewLine.
        /// </summary>
        public static string ToNoteText()
        {
            return "Original Request: " + Environment.NewLine;
        }

        /// <summary>
        /// Copies from input's current position to its end in 16 KB chunks until Read returns 0;
        /// neither stream is rewound, flushed or closed.
        /// </summary>
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024]; // Fairly arbitrary size
            int bytesRead;

            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Null stays null; otherwise the text becomes UTF-8 bytes, without a byte-order mark, in a
        /// MemoryStream positioned at 0.
        /// </summary>
        public static Stream ToStream(this string input)
        {
            if (input == null) return null;
            byte[] byteArray = Encoding.UTF8.GetBytes(input);
            return new MemoryStream(byteArray);
        }

        /// <summary>
        /// A null date becomes CDConst.DefaultDBValue; a present value is returned unchanged.
        /// </summary>
        public static DateTime GetValueOrDefaultDBValue(this DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                return dateTime.Value;
            }
            return CDConst.DefaultDBValue;
        }

        /// <summary>
        /// Parts are joined without zero padding, so month 3 and minute 7 appear as "3" and "7",
        /// not "03" and "07"; milliseconds are dropped.
        /// </summary>
        public static string ToDBDatetime(this DateTime dateTime)
        {
            return dateTime.Year + "-" + dateTime.Month + "-" + dateTime.Day + " " + dateTime.Hour + ":" + dateTime.Minute + ":" + dateTime.Second;
        }

        public static string ToShortDateStringFormated(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return string.Empty;
            }
            return dateTime.Value.ToShortDateString();
        }

        /// <summary>
        /// Reads the first six characters as DDMMYY: 0–1 day, 2–3 month, 4–5 year within the
        /// century. The century is the first two digits of the current UTC year. Null or empty
        /// gives DateTime.MinValue; shorter or non-numeric text throws, as does an impossible day
        /// or month.
        /// </summary>
        public static DateTime ConvertLaraStringToDateTime(String value)
        {
            if (string.IsNullOrEmpty(value)) return DateTime.MinValue;
            var year = Convert.ToInt32(DateTime.UtcNow.Year.ToString().Substring(0, 2) + value.Substring(4, 2));
            var month = Convert.ToInt32(value.Substring(2, 2));
            var day = Convert.ToInt32(value.Substring(0, 2));
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Walks up from the child one parent at a time and returns true when a path equals
        /// directoryInfo.FullName, counting the child itself. The comparison is exact string
        /// equality, and the root is never compared, so a root is never reported as a parent.
        /// </summary>
        public  static bool IsParent(this DirectoryInfo directoryInfo, DirectoryInfo directoryInfoChild)
        {
            var rootFolderPath = directoryInfoChild.Root.FullName;
            var dirPath = directoryInfoChild.FullName;
            while (dirPath != rootFolderPath && !string.IsNullOrEmpty(dirPath))
            {
                if (directoryInfo.FullName == dirPath)
                    return true;
                var dirInfo = new DirectoryInfo(dirPath);
                dirPath = dirInfo.Parent != null ? dirInfo.Parent.FullName : string.Empty;
            }

            return false;
        }

        public static string GetFileNameWithoutExtension(this FileInfo fileInfo)
        {
            // Strips only the last extension: "a.tar.gz" gives "a.tar", and a name with no dot
            // comes back whole.
            return fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
        }

        /// <summary>
        /// Null or empty gives false; "0" and "007" give true, while "-1" and "1.5" give false.
        /// </summary>
        public static bool IsPositiveNumerical(this string entry)
        {
            if (string.IsNullOrEmpty(entry)) return false;
            return new Regex(_numericalPositiveRegexString).IsMatch(entry);
        }

        public static string GetStringWithoutSpecialChar(this string entry)
        {
            // Removes every character that is not an ASCII letter or digit: "a-b c" becomes "abc".
            return new Regex(_withoutSpecialCharRegexString).Replace(entry, string.Empty);
        }

        /// <summary>
        /// Uppercases only ASCII letters, one character at a time, and leaves other characters as
        /// they are: "é-a" becomes "é-A". Null or empty returns null.
        /// </summary>
        public static string ToUpperCustomized(this string entry)
        {
            if (string.IsNullOrEmpty(entry)) return null;
            var toUpperResult = string.Empty;
            var regexWithoutSpecialCharacter = new Regex(_withoutSpecialCharRegexString);
            for (int i = 0; i < entry.Length; i++)
            {
                var currentChar = entry[i].ToString();
                if (!regexWithoutSpecialCharacter.IsMatch(currentChar))
                {
                    toUpperResult = toUpperResult + currentChar.ToUpper();
                }
                else
                {
                    toUpperResult = toUpperResult + currentChar;
                }
            }

            return toUpperResult;
        }

        /// <summary>
        /// Parses with Convert.ToDecimal under the current culture, then formats with the given
        /// culture's "N" pattern: group separators plus exactly nbDecimal decimals. Empty input
        /// gives an empty string, and unparsable text throws.
        /// </summary>
        public static string ToCultureDecimalRounded(this string entry, int nbDecimal, string culture)
        {
            var entryResult = string.Empty;
            if (!string.IsNullOrEmpty(entry))
            {
                var entryDecimalValue = Convert.ToDecimal(entry);
                // Cloned because GetCultureInfo returns a read-only NumberFormatInfo, and setting
                // NumberDecimalDigits on it would throw.
                var numberProvider = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.GetCultureInfo(culture).NumberFormat.Clone();
                numberProvider.NumberDecimalDigits = nbDecimal;
                entryResult = entryDecimalValue.ToString("N", numberProvider);
            }
            return entryResult;
        }

        public static string ToCultureDecimalRounded(this decimal entry, int nbDecimal, string culture)
        {
            var numberProvider = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.GetCultureInfo(culture).NumberFormat.Clone();
            numberProvider.NumberDecimalDigits = nbDecimal;
            return entry.ToString("N", numberProvider);
        }

        public static string ToCultureDecimalRounded(this decimal? entry, int nbDecimal, string culture)
        {
            var entryResult = string.Empty;
            if (entry.HasValue)
            {
                entryResult = entry.Value.ToCultureDecimalRounded(nbDecimal, culture);
            }
            return entryResult;
        }


        /// <summary>
        /// Replaces every dot, so "1.5" gives "1,5" and "1.000.5" gives "1,000,5"; null or empty
        /// returns null.
        /// </summary>
        public static string ToCommaDecimal(this string entry)
        {
            if (!string.IsNullOrEmpty(entry))
            {
                return entry.Replace('.', ',');
            }
            return null;
        }


        /// <summary>
        /// Lazily yields running totals, so 1, 2, 3 gives 1, 3, 6. Each enumeration sums again, and
        /// a decimal overflow throws at the element that causes it.
        /// </summary>
        public static IEnumerable<decimal> SumSoFar(this IEnumerable<decimal> values)
        {
            var sumSoFar = 0m; // Explicit so that it'll get the right type 

            foreach (decimal value in values)
            {
                sumSoFar += value;
                yield return sumSoFar;
            }
        }
    }
}

/*
 * Adds WhereIf, which applies a filter only when a flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Filter an IEnumerable on the subsequent condition
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="condition"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static IEnumerable<TSource> WhereIf<TSource>(this IEnumerable<TSource> source, bool condition, Func<TSource, bool> predicate)
        {
            // When condition is false, the source comes back unchanged and predicate is never
            // called; when it is true, the filter is lazy like Where.
            if (condition)
            {
                return source.Where(predicate);
            }

            return source;
        }
    }
}

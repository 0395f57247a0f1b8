/*
 * Parses enum names while ignoring case; unknown, empty or null text throws.
 */
using System;

namespace Common
{
    public class EnumUtil
    {
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}

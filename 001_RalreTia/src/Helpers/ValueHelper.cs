namespace RalreTia.Helpers
{
    using System;
    using System.Collections.Generic;

    public static class ValueHelper
    {
        /// <summary>
        /// Exact runtime types only: enums, char, sbyte, Guid and nullable wrappers are not in the
        /// set, so they count as unsafe. A boxed nullable with a value unboxes to its underlying
        /// type and passes.
        /// </summary>
        private readonly static HashSet<Type> _safeTypes = new HashSet<Type>
        {
            typeof(byte),
            typeof(short),
            typeof(ushort),
            typeof(int),
            typeof(uint),
            typeof(long),
            typeof(ulong),
            typeof(float),
            typeof(double),
            typeof(decimal),
            typeof(DateTime),
            typeof(TimeSpan),
            typeof(bool),
        };

        /// <summary>
        /// Determines if the object value passed can be considered safe for use in URLs for Http requests
        /// </summary>
        /// <param name="value">value to test</param>
        /// <returns><c>true</c> if the specified <paramref name="value"/> is safe, otherwise <c>false</c>.</returns>
        public static bool IsSafeValue(object value)
        {
            // A null value has nothing to inject, so it passes the check.
            if (value == null)
            {
                return true;
            }

            // Strings are judged by their content; every other value is judged by its runtime type
            // alone.
            if (value is string text)
            {
                return value.ToString().IsSafeText();
            }
            else
            {
                // true when value is a primitive type or numeric otherwise false
                return _safeTypes.Contains(value.GetType());
            }
        }

        /// <summary>
        /// Determines if the object value passed can be considered an extended safe value
        /// </summary>
        /// <param name="value">value to test</param>
        /// <returns><c>true</c> if the specified <paramref name="value"/> is extended safe, otherwise <c>false</c>.</returns>
        public static bool IsExtendedSafeValue(object value)
        {
            // Same rules as IsSafeValue, except strings are checked with the extended text rules.
            if (value == null)
            {
                return true;
            }
            if (value is string text)
            {
                return value.ToString().IsExtendedSafeText();
            }
            else
            {
                // true when value is a primitive type or numeric otherwise false
                return _safeTypes.Contains(value.GetType());
            }
        }

        /// <summary>
        /// Converts the specified <paramref name="value"/> to safe -www or numeric value
        /// </summary>
        /// <param name="value">value to process</param>
        /// <returns>A safe value from the specified <paramref name="value"/>, if the value is unsafe null result</returns>
        public static object ToSafeValue(object value)
        {
            // Null in gives null out, the same result as an unsafe non-string value, so callers
            // cannot tell the two apart.
            if (value != null)
            {
                if (value is string text)
                {
                    // Strings are cleaned rather than rejected, so the result may differ from the
                    // input.
                    return value.ToString().ToSafeText();
                }
                else
                {
                    return _safeTypes.Contains(value.GetType())
                        ? value
                        : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts the specified <paramref name="value"/> to safe -www or extended safe value
        /// </summary>
        /// <param name="value">value to process</param>
        /// <returns>A safe value from the specified <paramref name="value"/>, if the value is unsafe null result</returns>
        public static object ToExtendedSafeValue(object value)
        {
            if (value != null)
            {
                if (value is string text)
                {
                    return value.ToString().ToExtendedSafeText();
                }
                else
                {
                    // The bool test adds nothing, because bool is already in the safe type set.
                    return _safeTypes.Contains(value.GetType()) || value is bool
                        ? value
                        : null;
                }
            }

            return null;
        }
    }
}

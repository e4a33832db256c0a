using System;

namespace BraviNor.UI.Core
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when value occurs in text, whatever the case of either.
        /// </summary>
        public static bool ContainsIgnoringCase(this string text, string value)
        {
            return text.IndexOf(value, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}

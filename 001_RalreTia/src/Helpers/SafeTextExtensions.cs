namespace RalreTia.Helpers
{
    using System.Linq;

    /// <summary>
    /// Text checks for values put into request URLs and queries. Safe text holds only the letters a-z and A-Z, the digits
    /// 0-9 and "_ .-"; extended safe text also allows the e-mail and address punctuation "@+:/,&amp;()'".
    /// </summary>
    public static class SafeTextExtensions
    {
        private const string SafePunctuation = "_ .-";
        private const string ExtendedPunctuation = SafePunctuation + "@+:/,&()'";

        public static bool IsSafeText(this string value)
        {
            return value.All(c => IsAllowed(c, SafePunctuation));
        }

        public static bool IsExtendedSafeText(this string value)
        {
            return value.All(c => IsAllowed(c, ExtendedPunctuation));
        }

        /// <summary>
        /// Removes every character that is not safe text.
        /// </summary>
        public static string ToSafeText(this string value)
        {
            return new string(value.Where(c => IsAllowed(c, SafePunctuation)).ToArray());
        }

        /// <summary>
        /// Removes every character that is not extended safe text.
        /// </summary>
        public static string ToExtendedSafeText(this string value)
        {
            return new string(value.Where(c => IsAllowed(c, ExtendedPunctuation)).ToArray());
        }

        private static bool IsAllowed(char c, string punctuation)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || punctuation.IndexOf(c) >= 0;
        }
    }
}

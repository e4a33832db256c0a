/*
 * Lists the thirteen language-region culture names used by the localization code, and
 * CultureValidator accepts exactly these. English is en-GB, which Constants.Localization uses as
 * the default culture.
 */
using System.Diagnostics.CodeAnalysis;

namespace BraviNor.Common.Localization
{
    public static class CultureName
    {
        /// <summary>
        /// Plain English maps to British English, not en-US.
        /// </summary>
        public const string English = "en-GB";
        public const string English_Canadian = "en-CA";
        public const string English_Irish = "en-IE";
        public const string English_Malaysian = "en-MY";
        public const string English_US = "en-US";
        public const string English_SouthAfrican = "en-ZA";
        public const string Spanish = "es-ES";
        public const string German = "de-DE";
        public const string German_Swiss = "de-CH";
        public const string French = "fr-FR";
        public const string French_Canadian = "fr-CA";
        public const string French_Swiss = "fr-CH";
        public const string Italian_Swiss = "it-CH";
    }
}

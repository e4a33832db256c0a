/*
 * Checks whether a culture, given as a name or as a CultureInfo, is one of the CultureName values.
 * The CultureInfo overload forwards its Name to the string check, and both use one lazily built
 * list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BraviNor.Common.Localization
{
    public static class CultureValidator
    {
        /// <summary>
        /// The list is built on first use, so a new CultureName constant is not accepted until it
        /// is also added here.
        /// </summary>
        private static readonly Lazy<IEnumerable<string>> _SupportedIdentifiers = new Lazy<IEnumerable<string>>(() =>
        {
            return new List<string>
                { 
                    CultureName.English,
                    CultureName.English_Canadian,
                    CultureName.English_Irish,
                    CultureName.English_Malaysian,
                    CultureName.English_US,
                    CultureName.English_SouthAfrican,
                    CultureName.Spanish,
                    CultureName.German,
                    CultureName.German_Swiss,
                    CultureName.French,
                    CultureName.French_Canadian,
                    CultureName.French_Swiss,
                    CultureName.Italian_Swiss
                };
        });

        public static bool IsSupportedIdentifier(string cultureIdentifier)
        {
            // Null, empty or whitespace names throw instead of returning false. The invariant
            // culture's empty Name does the same when passed through IsSupported.
            if (string.IsNullOrWhiteSpace(cultureIdentifier))
            {
                throw new ArgumentNullException(nameof(cultureIdentifier));
            }

            // Matching is ordinal and case-sensitive, so "en-gb" is not supported.
            return _SupportedIdentifiers.Value.Contains(cultureIdentifier);
        }

        public static bool IsSupported(CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            return IsSupportedIdentifier(culture.Name);
        }
    }
}

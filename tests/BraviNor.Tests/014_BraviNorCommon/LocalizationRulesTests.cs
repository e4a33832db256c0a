/*
 * Tests the culture and schema-name validators. Culture names must match a listed name exactly,
 * including case. Blank names, null and the invariant culture throw instead of returning false,
 * while schema names simply return false when they are not supported.
 */
using System;
using System.Globalization;
using BraviNor.Common.Localization;
using Xunit;

namespace BraviNor.Tests.Part014
{
    public class LocalizationRulesTests
    {
        [Theory]
        [InlineData("en-GB", true)]
        [InlineData("fr-CH", true)]
        [InlineData("en-gb", false)]
        [InlineData("en", false)]
        [InlineData("ja-JP", false)]
        public void CultureValidator_AcceptsOnlyTheListedCultureNames(string name, bool supported)
        {
            // "en-gb" fails where "en-GB" passes, so the check is case-sensitive; the neutral "en"
            // is not listed either.
            Assert.Equal(supported, CultureValidator.IsSupportedIdentifier(name));
        }

        [Fact]
        public void CultureValidator_RejectsBlankNamesAndTheInvariantCulture()
        {
            // A whitespace-only name throws ArgumentNullException instead of returning false.
            Assert.Throws<ArgumentNullException>(() => CultureValidator.IsSupportedIdentifier(" "));
            Assert.Throws<ArgumentNullException>(() => CultureValidator.IsSupported(CultureInfo.InvariantCulture));
            Assert.Throws<ArgumentNullException>(() => CultureValidator.IsSupported(null));
        }

        [Theory]
        [InlineData(SupportedSchema.Sage_50_GB_Accounts, true)]
        [InlineData(SupportedSchema.Sage_50_CH_Accounts, true)]
        [InlineData(null, false)]
        [InlineData(" ", false)]
        [InlineData("accounts", false)]
        public void SchemaValidator_AcceptsOnlySupportedSchemaValues(string schemaName, bool supported)
        {
            Assert.Equal(supported, SchemaValidator.IsSupported(schemaName));
            if (schemaName != null)
            {
                // The upper-cased name with a trailing space is never accepted, so schema names
                // are not trimmed or case-folded.
                Assert.False(SchemaValidator.IsSupported(schemaName.ToUpperInvariant() + " "));
            }
        }
    }
}

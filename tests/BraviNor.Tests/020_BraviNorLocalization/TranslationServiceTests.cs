/*
 * Tests that translation lookups give English text, and that the service's culture follows the
 * thread's current culture only for some culture names and otherwise falls back to en-GB. Each
 * lookup runs inside InCulture, which sets CultureInfo.CurrentCulture around the call and then
 * puts the old culture back.
 */
using System;
using System.Globalization;
using BraviNor.Localization;
using BraviNor.Model.Language;
using Xunit;

namespace BraviNor.Tests.Part020
{
    public class TranslationServiceTests
    {
        /// <summary>
        /// Runs action under the named culture, where null means the invariant culture. The finally
        /// puts the previous culture back even when action throws, because CurrentCulture is
        /// per-thread state that later tests on the same thread would otherwise inherit.
        /// </summary>
        private static T InCulture<T>(string name, Func<T> action)
        {
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = name == null ? CultureInfo.InvariantCulture : new CultureInfo(name);
            try
            {
                return action();
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void ToCurrentLanguage_GivesTheTextOfAKey()
        {
            Assert.Equal("Sign out", InCulture("en-GB", () => new TranslationService().ToCurrentLanguage(TranslationKey.SignOut)));
        }

        /// <summary>
        /// fr-CH and en-US are kept as given, but ja-JP, the neutral "fr" and the invariant culture
        /// all give en-GB, so a supported region does not make its bare language supported.
        /// </summary>
        [Theory]
        [InlineData("fr-CH", "fr-CH")]
        [InlineData("en-US", "en-US")]
        [InlineData("ja-JP", "en-GB")]
        [InlineData("fr", "en-GB")]
        [InlineData(null, "en-GB")]
        public void CurrentCulture_IsTheCurrentCultureWhenSupportedElseTheDefault(string current, string expected)
        {
            var service = new TranslationService();

            Assert.Equal(expected, InCulture(current, () => service.CurrentCulture.Name));
            // The expected text is the same English string under every culture in the theory.
            Assert.Equal("Customer invoice", InCulture(current, () => service.ToCurrentLanguage(TranslationKey.Customer_Invoice)));
        }

        [Fact]
        public void ToCurrentLanguage_HasATextForEveryKey()
        {
            var service = new TranslationService();

            // Enum.GetValues walks every declared key, and the key's name is the failure message,
            // so a failing run names the key that has no text.
            foreach (TranslationKey key in Enum.GetValues(typeof(TranslationKey)))
            {
                Assert.False(string.IsNullOrWhiteSpace(service.ToCurrentLanguage(key)), key.ToString());
            }
        }
    }
}

using System.Globalization;
using BraviNor.Common.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Localization.Language;
using BraviNor.Model.Language;

namespace BraviNor.Localization
{
    /// <summary>
    /// Looks translations up by key name in LangResource, in the current culture where it is
    /// supported and in the default culture otherwise.
    /// </summary>
    public class TranslationService : ITranslationService
    {
        /// <summary>
        /// Read on every call, so a change of the device culture shows at once. The invariant
        /// culture has no name and falls back like any unsupported one.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get
            {
                var culture = CultureInfo.CurrentCulture;
                return !string.IsNullOrWhiteSpace(culture.Name) && CultureValidator.IsSupported(culture)
                    ? culture
                    : BraviNor.Common.Constants.Localization.DefaultCulture;
            }
        }

        /// <summary>
        /// A culture without its own text gets the neutral (English) text.
        /// </summary>
        public string ToCurrentLanguage(TranslationKey key)
        {
            return LangResource.ResourceManager.GetString(key.ToString(), CurrentCulture);
        }
    }
}

/*
 * Contract for turning translation keys into text in the current language and exposing the culture
 * in use.
 */
using System.Globalization;
using BraviNor.Model.Language;
using Xamarin.Forms;

namespace BraviNor.Localization.Interfaces
{
    public interface ITranslationService
    {
        string ToCurrentLanguage(TranslationKey key);

        CultureInfo CurrentCulture { get; }
    }
}

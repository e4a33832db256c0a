/*
 * Exposes one shared read-only culture built from the en-GB name, so callers cannot change its
 * formatting settings.
 */
using System.Globalization;

namespace BraviNor.Common.Constants
{
    public static class Localization
    {
        public static readonly CultureInfo DefaultCulture = CultureInfo.ReadOnly(CultureInfo.GetCultureInfo(global::BraviNor.Common.Localization.CultureName.English));
    }
}

/*
 * Adds helpers to Prism navigation parameters that test whether a key holds a given string value.
 * One of them uses that test on the NavigationMode key to detect a backward navigation.
 */
using System;
using Prism.Navigation;
using BraviNor.UI.Core.Constants;

namespace BraviNor.UI.Core.ExtensionMethods
{
    public static class NavigationParametersExtensionMethods
    {
        public static bool HaveNavigatedBack(this INavigationParameters navigationParameters)
        {
            if (navigationParameters == null)
            {
                return false;
            }

            // True only when the NavigationMode entry's string form equals "Back" exactly under
            // the current culture.
            return navigationParameters.ContainsKeyWithValue(NavigationParametersConstants.Keys.NavigationMode,
                                                             NavigationParametersConstants.NavigationMode.Back,
                                                             StringComparison.CurrentCulture);
        }

        public static bool ContainsKeyWithValue(this INavigationParameters navigationParameters, string parameterKey, string value, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            // Short-circuits, so the indexer and ToString run only for a non-null collection that
            // contains the key. For example, an entry holding the text "Back" matches the value
            // "Back", but not "back" under the default comparison.
            return navigationParameters != null &&
                   navigationParameters.ContainsKey(parameterKey) &&
                   navigationParameters[parameterKey].ToString().Equals(value, stringComparison);
        }
    }
}

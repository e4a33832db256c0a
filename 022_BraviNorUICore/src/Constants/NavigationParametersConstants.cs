/*
 * Defines the string keys for Prism navigation parameters and the value that marks a backward
 * navigation. The keys are mutable static fields, while the back value is a constant.
 */
namespace BraviNor.UI.Core.Constants
{
    public static class NavigationParametersConstants
    {
        public static class Keys
        {
            /// <summary>
            /// HaveNavigatedBack reads this key together with NavigationMode.Back. Its
            /// double-underscore prefix makes it differ from the plain camel-case keys below.
            /// </summary>
            public static string NavigationMode = "__NavigationMode";
            public static string ActivityFilter = "filter";
            public static string Activity = "activity";
            public static string Passcode = "passcode";
            public static string Companies = "companies";
            public static string ImageByteArray = "imageByteArray";            
            public static string NavigatedFromActivityList = "navigatedFromActivityList";
            public static string ImageStream = "imageStream";
            public static string Data = "data";
            public static string IsViewReadonly = "isViewReadonly";
            public static string Transaction = "transaction";
            public static string Key = "key";
            public static string IsMandatory = "isMandatory";
            public static string DisplayName = "displayName";
            public static string Select = "select";
            public static string Skipit = "skipit";            
        }

        public static class NavigationMode
        {
            /// <summary>
            /// Compared with the culture-sensitive, case-sensitive CurrentCulture comparison, so a
            /// parameter whose string form is "back" does not match.
            /// </summary>
            public const string Back = "Back";
        }
    }
}

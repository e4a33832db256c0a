/*
 * Builds absolute navigation URIs by appending each page's own name to a prefix. The camera and
 * activity pages share the master-detail prefix, while company selection and sign-in each use
 * their own prefix.
 */
namespace BraviNor.UI.Core.Constants
{
    public static class ViewModelUri
    {
        public const string MasterDetailUriPrefix = "http://myapp.com/MasterDetail/SCNavigationPage/";
        public static readonly string CameraPage = MasterDetailUriPrefix + nameof(CameraPage);
        public static readonly string CompanySelectPage = "http://myapp.com/SCNavigationPage/" + nameof(CompanySelectPage);
        public static readonly string ActivityPage = MasterDetailUriPrefix + nameof(ActivityPage);
        public static readonly string SignInPage = "http://myapp.com/" + nameof(SignInPage);
    }
}

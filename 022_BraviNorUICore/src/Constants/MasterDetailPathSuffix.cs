/*
 * Navigation path suffixes for master-detail pages. Each value comes from nameof, so it equals its
 * member name, for example "CameraPage".
 */
namespace BraviNor.UI.Core.Constants
{
    public static class MasterDetailPathSuffix
    {
        public const string CameraPage = nameof(CameraPage);
        public const string ActivityPage = nameof(ActivityPage);
        public const string RefreshDataPage = nameof(RefreshDataPage);
        public const string CompanySelectPage = nameof(CompanySelectPage);
    }
}

namespace BraviNor.UI.Core.Helpers
{
    /// <summary>
    /// Company helpers for the view models; the passcode screen imports its members statically,
    /// and it uses none of them yet.
    /// </summary>
    public static class CompanyHelper
    {
    }
}

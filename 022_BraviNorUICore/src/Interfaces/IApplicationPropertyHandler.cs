/*
 * Supplies the application's version number as a string.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface IApplicationPropertyHandler
    {
        string VersionNumber();
    }
}

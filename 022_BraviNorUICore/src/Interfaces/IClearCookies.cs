/*
 * Single-method contract for clearing cookies; Clear takes no arguments.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface IClearCookies
    {
        void Clear();
    }
}

/*
 * Read-only authentication result: an access token, an email address and a unique id.
 */
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IAuthenticationResult
    {
        string AccessToken { get; }
        string EmailAddress { get; }
        string UniqueId { get; }
    }
}

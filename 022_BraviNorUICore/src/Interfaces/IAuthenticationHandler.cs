/*
 * Authentication contract. Authenticate takes platform parameters, GetToken returns a result
 * asynchronously, and other members reset state, sign out, check web connectivity and prepare an
 * authentication context.
 */
using System.Threading.Tasks;
using BraviNor.Model.Authentication;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IAuthenticationHandler
    {
        Task<IAuthenticationResult> Authenticate(IPlatformParameters pp);
        void ResetAuthentication();
        Task<IAuthenticationResult> GetToken();
        Task<bool> IsWebConnectionAvailable();
        void ADALSignOut();
        Task<AuthenticationContext> PrepareCaptureAuthenticationContextAsync();
    }
}

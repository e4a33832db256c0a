/*
 * Adapts a delegate into an IAuthenticationProvider, so authentication can be supplied without
 * writing a provider class.
 */
namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Authenticates requests by handing their details to a delegate.
    /// </summary>
    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly AuthenticateRequestAsyncDelegate _authenticateRequest;

        public DelegateAuthenticationProvider(AuthenticateRequestAsyncDelegate authenticateRequest)
        {
            _authenticateRequest = authenticateRequest;
        }

        public void AuthenticateRequest(RequestDetails details)
        {
            // A null delegate is allowed, and then authentication does nothing.
            _authenticateRequest?.Invoke(details);
        }
    }
}

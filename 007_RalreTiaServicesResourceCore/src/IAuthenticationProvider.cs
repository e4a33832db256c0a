/*
 * Implemented by anything that authenticates a request from its RequestDetails.
 */
namespace RalreTia.Services.Resource.Core
{
    public interface IAuthenticationProvider
    {
        void AuthenticateRequest(RequestDetails details);
    }
}

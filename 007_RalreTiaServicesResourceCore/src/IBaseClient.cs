/*
 * Base for the entity and metadata clients: a settable authentication provider.
 */
namespace RalreTia.Services.Resource.Core
{
    public interface IBaseClient
    {
        IAuthenticationProvider AuthenticationProvider
        {
            get;
            set;
        }
    }
}

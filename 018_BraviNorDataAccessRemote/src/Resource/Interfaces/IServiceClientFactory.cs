/*
 * Contract for turning a resource authentication context into a resource service client.
 */
using RalreTia.Services.Resource.Request;
using BraviNor.Model.Authentication;

namespace BraviNor.DataAccess.Remote.Resource.Interfaces
{
    public interface IServiceClientFactory
    {
        IServiceClient BuildServiceClient(ResourceAuthenticationContext authContext);
    }
}

/*
 * Contract for turning an authentication context into a Graph service client.
 */
using Microsoft.Graph;
using BraviNor.Model.Authentication;

namespace BraviNor.DataAccess.Remote.Graph.Interfaces
{
    public interface IServiceClientFactory
    {
        IGraphServiceClient BuildServiceClient(AuthenticationContext authContext);
    }
}

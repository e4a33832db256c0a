/*
 * Builds Microsoft Graph clients whose requests carry a bearer token. The RequestDetails overloads
 * wrap the details' access token in a delegate authentication provider. They then forward to the
 * overloads that take a provider. Those build a GraphServiceClient over an HttpProvider around the
 * given handler, with disposeHandler passed through, using either the default or a given base URL.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DelegateAuthenticationProvider = Microsoft.Graph.DelegateAuthenticationProvider;

namespace RalreTia.Services.Resource.Provider.Graph
{
  public class GraphServiceClientFactory : IGraphServiceClientFactory
  {
    public IGraphServiceClient CreateNewClient(RequestDetails details,
                                      HttpMessageHandler httpHandler = null,
                                      bool disposeHandler = true)
    {
      return CreateNewClient(CreateAuthProvider(details), httpHandler, disposeHandler);
    }

    public IGraphServiceClient CreateNewClient(string baseUrl, 
                                      RequestDetails details,
                                      HttpMessageHandler httpHandler = null,
                                      bool disposeHandler = true)
    {
      return CreateNewClient(baseUrl, CreateAuthProvider(details), httpHandler, disposeHandler);
    }

    public IGraphServiceClient CreateNewClient(Microsoft.Graph.IAuthenticationProvider authenticationProvider,
                                      HttpMessageHandler httpHandler = null,
                                      bool disposeHandler = true)
    {
      return new GraphServiceClient(authenticationProvider, new HttpProvider(httpHandler, disposeHandler, null));
    }

    public IGraphServiceClient CreateNewClient(string baseUrl,
                                      Microsoft.Graph.IAuthenticationProvider authenticationProvider,
                                      HttpMessageHandler httpHandler = null,
                                      bool disposeHandler = true)
    {
      return new GraphServiceClient(baseUrl, authenticationProvider, new HttpProvider(httpHandler, disposeHandler, null));
    }

    private Microsoft.Graph.IAuthenticationProvider CreateAuthProvider(RequestDetails details)
    {
      return new DelegateAuthenticationProvider((req) => {
        // The lambda reads details.AccessToken each time a request is authenticated, not when the
        // client is made, so a later change to the token on the same details object is picked up.
        req.Headers.Authorization = new AuthenticationHeaderValue("bearer", details.AccessToken);
        return Task.FromResult(0);
      });
    }
  }
}

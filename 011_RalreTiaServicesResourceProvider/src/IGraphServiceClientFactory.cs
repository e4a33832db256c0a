/*
 * Four overloads pair a source of credentials with an optional base URL: either request details
 * filled in by this code's own authentication provider, or a Graph SDK authentication provider.
 * Each overload also takes an optional message handler and a disposeHandler flag that is true
 * unless given. BaseProvider calls the details overload with its shared handler and false.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using System.Net.Http;

namespace RalreTia.Services.Resource.Provider.Graph
{
  /// <summary>
  /// Creates Graph clients, either authenticated from request details or with a given
  /// authentication provider, optionally against another base URL.
  /// </summary>
  public interface IGraphServiceClientFactory
  {
    IGraphServiceClient CreateNewClient(RequestDetails details,
                                        HttpMessageHandler httpHandler = null,
                                        bool disposeHandler = true);

    IGraphServiceClient CreateNewClient(string baseUrl,
                                        RequestDetails details,
                                        HttpMessageHandler httpHandler = null,
                                        bool disposeHandler = true);

    /// <summary>
    /// The name is qualified because both imported namespaces declare an IAuthenticationProvider,
    /// so the bare name would be ambiguous.
    /// </summary>
    IGraphServiceClient CreateNewClient(Microsoft.Graph.IAuthenticationProvider authenticationProvider,
                                        HttpMessageHandler httpHandler = null,
                                        bool disposeHandler = true);

    IGraphServiceClient CreateNewClient(string baseUrl,
                                        Microsoft.Graph.IAuthenticationProvider authenticationProvider,
                                        HttpMessageHandler httpHandler = null,
                                        bool disposeHandler = true);
  }
}

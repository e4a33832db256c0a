/*
 * Creates a Graph service client whose authentication provider sets a bearer Authorization header
 * from the context's token on every outgoing request.
 */
using Microsoft.Graph;
using BraviNor.DataAccess.Remote.Graph.Interfaces;
using BraviNor.Model.Authentication;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote.Graph
{
    public class ServiceClientFactory : IServiceClientFactory
    {
        public IGraphServiceClient BuildServiceClient(AuthenticationContext authContext)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException("authContext");
            }

            return new GraphServiceClient(new DelegateAuthenticationProvider(httpRequest =>
            {
                // The lambda reads authContext.Token each time a request is sent, not when the
                // client is built.
                httpRequest.Headers.Authorization = new AuthenticationHeaderValue("bearer", authContext.Token);
                return Task.FromResult(0);
            }), null);
        }
    }
}

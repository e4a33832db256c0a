// Stands in for the Graph SDK v1-3 client, its authentication hook and its HTTP pipeline.
// Requests never leave the process: the innermost handler is the tenant in GRAPH_TENANT_DIR.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Microsoft.Graph
{
	public delegate Task AuthenticateRequestAsyncDelegate(HttpRequestMessage request);

	public interface IAuthenticationProvider
	{
		Task AuthenticateRequestAsync(HttpRequestMessage request);
	}

	/// <summary>Authenticates each request by calling the delegate it was given.</summary>
	public class DelegateAuthenticationProvider : IAuthenticationProvider
	{
		private readonly AuthenticateRequestAsyncDelegate _authenticateRequestAsyncDelegate;

		public DelegateAuthenticationProvider(AuthenticateRequestAsyncDelegate authenticateRequestAsyncDelegate)
		{
			_authenticateRequestAsyncDelegate = authenticateRequestAsyncDelegate;
		}

		public Task AuthenticateRequestAsync(HttpRequestMessage request)
		{
			return _authenticateRequestAsyncDelegate?.Invoke(request) ?? Task.CompletedTask;
		}
	}

	public interface ISerializer
	{
		T DeserializeObject<T>(string inputString);
		string SerializeObject(object serializeableObject);
	}

	/// <summary>JSON as the service writes it: camelCase names, nulls left out, dates kept as text.</summary>
	internal class Serializer : ISerializer
	{
		private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
			NullValueHandling = NullValueHandling.Ignore,
			DateParseHandling = DateParseHandling.None
		};

		public T DeserializeObject<T>(string inputString) => JsonConvert.DeserializeObject<T>(inputString, _settings);

		public string SerializeObject(object serializeableObject) => JsonConvert.SerializeObject(serializeableObject, _settings);
	}

	public interface IHttpProvider : IDisposable
	{
		ISerializer Serializer { get; }
		Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
	}

	/// <summary>
	/// Sends requests through the given handler chain, whose open end is joined to the tenant; a chain
	/// that already ends elsewhere (a network handler) is not used, so nothing is sent off the machine.
	/// Error responses become <see cref="ServiceException"/>s, as do failures to send.
	/// </summary>
	public class HttpProvider : IHttpProvider
	{
		private readonly HttpClient _httpClient;

		/// <summary>
		/// Unlike the SDK's default provider, which sends over the network, this one passes a null
		/// handler, so the constructor below falls through to a new TenantHandler.
		/// </summary>
		public HttpProvider(ISerializer serializer = null) : this(null, true, serializer)
		{
		}

		public HttpProvider(HttpMessageHandler httpMessageHandler, bool disposeHandler, ISerializer serializer)
		{
			Serializer = serializer ?? new Serializer();
			// Unlike the SDK, which sends through the given handler as it is, this walks the
			// caller's DelegatingHandler chain to its last link and fills an empty InnerHandler
			// with a TenantHandler. For example, Retry -> Auth -> null becomes Retry -> Auth ->
			// TenantHandler. The lock covers providers that share one chain.
			var last = httpMessageHandler as DelegatingHandler;
			while (last?.InnerHandler is DelegatingHandler next)
			{
				last = next;
			}
			if (last != null)
			{
				lock (last)
				{
					last.InnerHandler ??= new GraphTenant.TenantHandler();
				}
			}
			// A chain that ends in any other handler, such as an HttpClientHandler, is dropped, as
			// is a handler that is not a DelegatingHandler. Requests then go to a new
			// TenantHandler, and disposeHandler has no effect.
			_httpClient = last?.InnerHandler is GraphTenant.TenantHandler
				? new HttpClient(httpMessageHandler, disposeHandler)
				: new HttpClient(new GraphTenant.TenantHandler(), true);
		}

		public ISerializer Serializer { get; }

		public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
		{
			HttpResponseMessage response;
			try
			{
				response = await _httpClient.SendAsync(request, completionOption, cancellationToken);
			}
			catch (TaskCanceledException ex) when (!cancellationToken.IsCancellationRequested)
			{
				throw new ServiceException(new Error { Code = "timeout", Message = "The request timed out." }, ex);
			}
			catch (Exception ex) when (!(ex is ServiceException) && !(ex is OperationCanceledException))
			{
				throw new ServiceException(new Error { Code = "generalException", Message = "An error occurred sending the request." }, ex);
			}

			if (response.IsSuccessStatusCode)
			{
				return response;
			}

			using (response)
			{
				ErrorResponse error = null;
				try
				{
					error = Serializer.DeserializeObject<ErrorResponse>(await response.Content.ReadAsStringAsync());
				}
				catch (JsonException)
				{
				}
				throw new ServiceException(error?.Error ?? new Error { Code = "generalException", Message = "Unexpected exception returned from the service." },
					response.Headers, response.StatusCode);
			}
		}

		public void Dispose()
		{
			_httpClient.Dispose();
		}
	}

	public interface IBaseClient
	{
		IAuthenticationProvider AuthenticationProvider { get; }
		IHttpProvider HttpProvider { get; }
	}

	public interface IGraphServiceClient : IBaseClient
	{
		GraphServiceGroupsCollectionRequestBuilder Groups { get; }
	}

	public class GraphServiceClient : IGraphServiceClient
	{
		public GraphServiceClient(IAuthenticationProvider authenticationProvider, IHttpProvider httpProvider = null)
			: this("https://graph.microsoft.com/v1.0", authenticationProvider, httpProvider)
		{
		}

		public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider, IHttpProvider httpProvider = null)
		{
			BaseUrl = baseUrl.TrimEnd('/');
			AuthenticationProvider = authenticationProvider;
			HttpProvider = httpProvider ?? new HttpProvider(new Serializer());
		}

		public IAuthenticationProvider AuthenticationProvider { get; }
		public string BaseUrl { get; }
		public IHttpProvider HttpProvider { get; }
		public GraphServiceGroupsCollectionRequestBuilder Groups => new GraphServiceGroupsCollectionRequestBuilder(BaseUrl + "/groups", this);
	}
}

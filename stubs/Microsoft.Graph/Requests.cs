// Stands in for the Graph SDK v1-3 request infrastructure: options, base request, errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.Graph
{
	public class Option
	{
		protected Option(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; }
		public string Value { get; }
	}

	public class HeaderOption : Option
	{
		public HeaderOption(string name, string value) : base(name, value)
		{
		}
	}

	public class QueryOption : Option
	{
		public QueryOption(string name, string value) : base(name, value)
		{
		}
	}

	public interface IBaseRequest
	{
		IBaseClient Client { get; }
		IList<HeaderOption> Headers { get; }
		IList<QueryOption> QueryOptions { get; }
		string RequestUrl { get; }
	}

	/// <summary>
	/// A request: URL (its query string split into query options), method, headers. Sending it asks
	/// the client's authentication provider to authenticate the message, then hands it to the client's
	/// HTTP provider.
	/// </summary>
	public class BaseRequest : IBaseRequest
	{
		public BaseRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options = null)
		{
			Client = client;
			Method = "GET";
			Headers = new List<HeaderOption>();
			QueryOptions = new List<QueryOption>();
			var parts = requestUrl.Split('?', 2);
			RequestUrl = parts[0];
			if (parts.Length > 1)
			{
				foreach (var pair in parts[1].Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
				{
					QueryOptions.Add(new QueryOption(Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty));
				}
			}
			foreach (var option in options ?? Enumerable.Empty<Option>())
			{
				if (option is HeaderOption header)
				{
					Headers.Add(header);
				}
				else if (option is QueryOption query)
				{
					QueryOptions.Add(query);
				}
			}
		}

		public IBaseClient Client { get; }
		public IList<HeaderOption> Headers { get; }
		public string Method { get; set; }
		public IList<QueryOption> QueryOptions { get; }
		public string RequestUrl { get; }

		private HttpRequestMessage GetHttpRequestMessage()
		{
			var query = string.Join("&", QueryOptions.Select(q => q.Name + "=" + Uri.EscapeDataString(q.Value ?? string.Empty)));
			var message = new HttpRequestMessage(new HttpMethod(Method), query.Length == 0 ? RequestUrl : RequestUrl + "?" + query);
			foreach (var header in Headers)
			{
				message.Headers.TryAddWithoutValidation(header.Name, header.Value);
			}
			return message;
		}

		public async Task SendAsync(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
		{
			using (await SendRequestAsync(serializableObject, cancellationToken, completionOption))
			{
			}
		}

		protected async Task<T> SendAsync<T>(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
		{
			using (var response = await SendRequestAsync(serializableObject, cancellationToken, completionOption))
			{
				var body = await response.Content.ReadAsStringAsync();
				return string.IsNullOrEmpty(body) ? default : Client.HttpProvider.Serializer.DeserializeObject<T>(body);
			}
		}

		protected async Task<Stream> SendStreamRequestAsync(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
		{
			var response = await SendRequestAsync(serializableObject, cancellationToken, completionOption);
			return await response.Content.ReadAsStreamAsync();
		}

		private async Task<HttpResponseMessage> SendRequestAsync(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
		{
			if (Client.AuthenticationProvider == null)
			{
				throw new ServiceException(new Error { Code = "invalidRequest", Message = "Authentication provider is required before sending a request." });
			}

			using (var request = GetHttpRequestMessage())
			{
				if (serializableObject is Stream stream)
				{
					request.Content = new StreamContent(stream);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
				}
				else if (serializableObject != null)
				{
					request.Content = new StringContent(Client.HttpProvider.Serializer.SerializeObject(serializableObject), Encoding.UTF8, "application/json");
				}

				await Client.AuthenticationProvider.AuthenticateRequestAsync(request);
				return await Client.HttpProvider.SendAsync(request, completionOption, cancellationToken);
			}
		}

	}

	public class Error
	{
		public string Code { get; set; }
		public string Message { get; set; }

		public override string ToString() => $"Code: {Code}{Environment.NewLine}Message: {Message}";
	}

	public class ErrorResponse
	{
		public Error Error { get; set; }
	}

	public class ServiceException : Exception
	{
		public ServiceException(Error error, Exception innerException = null) : this(error, null, default, innerException)
		{
		}

		public ServiceException(Error error, HttpResponseHeaders responseHeaders, HttpStatusCode statusCode, Exception innerException = null)
			: base(error?.ToString(), innerException)
		{
			Error = error;
			ResponseHeaders = responseHeaders;
			StatusCode = statusCode;
		}

		public Error Error { get; }
		public HttpResponseHeaders ResponseHeaders { get; }
		public HttpStatusCode StatusCode { get; }

		public override string ToString() => $"Status Code: {StatusCode}{Environment.NewLine}{base.ToString()}";
	}

	/// <summary>
	/// Only ItemNotFound is declared here, while the SDK's GraphErrorCode enum lists many more
	/// service error codes.
	/// </summary>
	public enum GraphErrorCode
	{
		ItemNotFound
	}

	public interface ICollectionRequest<T, TPage, TRequest> : IBaseRequest
	{
		Task<TPage> GetAsync();
		Task<TPage> GetAsync(CancellationToken cancellationToken);
		Task<T> AddAsync(T item);
		Task<T> AddAsync(T item, CancellationToken cancellationToken);
		TRequest Expand(string value);
		TRequest Filter(string value);
		TRequest OrderBy(string value);
		TRequest Select(string value);
		TRequest Select(Expression<Func<T, object>> selectExpression);
		TRequest Skip(int value);
		TRequest Top(int value);
	}

	/// <summary>
	/// A collection request: GET reads one page (a next page request is set where the service gives
	/// a next link), POST adds an item; the query methods add OData query options.
	/// </summary>
	public class CollectionRequest<T, TPage, TRequest, TPageImpl> : BaseRequest, ICollectionRequest<T, TPage, TRequest>
		where TPageImpl : CollectionPage<T>, TPage, new()
		where TRequest : class
	{
		public CollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options)
		{
		}

		public Task<TPage> GetAsync() => GetAsync(CancellationToken.None);

		public async Task<TPage> GetAsync(CancellationToken cancellationToken)
		{
			Method = "GET";
			var response = await SendAsync<CollectionResponse>(null, cancellationToken);
			var page = new TPageImpl();
			page.AddRange(response?.Value ?? new List<T>());
			if (response?.NextLink != null)
			{
				page.InitializeNextPageRequest(Client, response.NextLink);
			}
			return page;
		}

		public Task<T> AddAsync(T item) => AddAsync(item, CancellationToken.None);

		public Task<T> AddAsync(T item, CancellationToken cancellationToken)
		{
			Method = "POST";
			return SendAsync<T>(item, cancellationToken);
		}

		public TRequest Expand(string value) => With("$expand", value);
		public TRequest Filter(string value) => With("$filter", value);
		public TRequest OrderBy(string value) => With("$orderby", value);
		public TRequest Select(string value) => With("$select", value);
		public TRequest Skip(int value) => With("$skip", value.ToString());
		public TRequest Top(int value) => With("$top", value.ToString());

		/// <summary>Selects the members the expression names: one member, or an anonymous object's members.</summary>
		public TRequest Select(Expression<Func<T, object>> selectExpression)
		{
			var body = selectExpression.Body is UnaryExpression unary ? unary.Operand : selectExpression.Body;
			var members = body is NewExpression created ? created.Arguments : (IEnumerable<Expression>)new[] { body };
			return With("$select", string.Join(",", members.Select(m => m is UnaryExpression u ? u.Operand : m)
				.Cast<MemberExpression>().Select(m => char.ToLowerInvariant(m.Member.Name[0]) + m.Member.Name.Substring(1))));
		}

		private TRequest With(string name, string value)
		{
			QueryOptions.Add(new QueryOption(name, value));
			return this as TRequest;
		}

		private class CollectionResponse
		{
			public List<T> Value { get; set; }
			[JsonProperty("@odata.nextLink")] public string NextLink { get; set; }
		}
	}
}

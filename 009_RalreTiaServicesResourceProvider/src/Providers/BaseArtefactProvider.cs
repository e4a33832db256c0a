/*
 * Base for artefact providers that talk to Microsoft Graph: each public call checks its arguments,
 * has the authentication provider fill a RequestDetails, asks the factory for a new Graph client
 * and passes it to an abstract On…Async method that a subclass implements. Subclasses also supply
 * TransformQueryOptions, which PrepareQueryOptionsForRequest runs before copying options onto a
 * Graph request by reflection, and can filter fetched artefacts in memory with RunQueries. No
 * client is kept between calls; the factory and HTTP handler are the only state held.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Provider.Graph;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;
using IBaseRequest = Microsoft.Graph.IBaseRequest;

namespace RalreTia.Services.Resource.Provider.Artefacts.Providers
{
    public abstract class BaseArtefactProvider<TFactory> : IArtefactProvider, IDisposable where TFactory : IGraphServiceClientFactory
    {
        protected readonly TFactory _artefactGraphServiceFactory;
        protected readonly HttpMessageHandler _httpMessageHandler;

        /// <summary>
        /// Only the factory is checked for null; the handler is stored as given and passed to every
        /// client the factory creates.
        /// </summary>
        public BaseArtefactProvider(TFactory artefactGraphServiceFactory, HttpMessageHandler httpMessageHandler)
        {
            if (artefactGraphServiceFactory is null)
            {
                throw new ArgumentNullException(nameof(artefactGraphServiceFactory));
            }

            _artefactGraphServiceFactory = artefactGraphServiceFactory;
            _httpMessageHandler = httpMessageHandler;
        }

        protected abstract Task OnAddAsync<T>(IGraphServiceClient client, Artefact artefact, string entityId, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        /// <summary>
        /// Order matters: arguments are validated before authentication runs, so bad input fails
        /// without contacting the auth provider.
        /// </summary>
        public async Task AddAsync<T>(IAuthenticationProvider auth, Artefact artefact, string entityId, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            Validate(entityId);
            Validate(artefact);

            var client = PrepareClient(out var details, auth);

            await OnAddAsync<T>(client, artefact, entityId, details, queryOptions, cancellationToken);
        }

        protected abstract Task<IEnumerable<Artefact>> OnGetAllAsync<T>(IGraphServiceClient client, string entityId, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        public async Task<IEnumerable<Artefact>> GetAllAsync<T>(IAuthenticationProvider auth, string entityId, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            Validate(entityId);

            var client = PrepareClient(out var details, auth);
            return await OnGetAllAsync<T>(client, entityId, details, queryOptions, cancellationToken);
        }

        protected abstract Task<Artefact> OnGetAsync<T>(IGraphServiceClient client, string entityId, string filepath, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        public async Task<Artefact> GetAsync<T>(IAuthenticationProvider auth, string entityId, string filepath, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // Both entityId and filepath must be non-null; empty strings still pass.
            Validate(entityId, filepath);

            var client = PrepareClient(out var details, auth);

            return await OnGetAsync<T>(client, entityId, filepath, details, queryOptions, cancellationToken);
        }

        protected RequestType PrepareQueryOptionsForRequest<RequestType>(Func<RequestType> func, QueryOptions queryOptions) where RequestType : IBaseRequest
        {
            // The request is built first, then the subclass transforms the options, then they are
            // applied to that request.
            var query = func.Invoke();
            queryOptions = TransformQueryOptions(queryOptions);
            return AddQueryOptions(queryOptions, query);
        }

        protected abstract QueryOptions TransformQueryOptions(QueryOptions queryOptions);

        /// <summary>
        /// Only the Filter entry is applied here; other query types are ignored, and null options
        /// return the sequence unchanged.
        /// </summary>
        protected IEnumerable<Artefact> RunQueries(IEnumerable<Artefact> artefacts, QueryOptions extracted)
        {
            if (extracted == null)
            {
                return artefacts;
            }

            if (extracted.TryGetValue(QueryType.Filter, out Expression<Func<Artefact, bool>> filter))
            {
                artefacts = RunFilterQuery(artefacts, filter);
            }

            return artefacts;
        }
        protected abstract IEnumerable<MemberExpression> UnSupportedMembers(QueryOptions options);

        private IEnumerable<Artefact> RunFilterQuery(IEnumerable<Artefact> entities, Expression<Func<Artefact, bool>> filter)
        {
            // The expression is compiled on every call and evaluated lazily when the result is
            // enumerated.
            return entities.Where(filter.Compile());
        }

        /// <summary>
        /// Takes the last directory segment of filepath as the transaction type: "sales/inv.pdf"
        /// gives "sales" and true, "a/b/c.pdf" gives "b", while "inv.pdf" has no directory and
        /// returns false with null.
        /// </summary>
        protected bool DoesArtefactHaveTransactionType(string filepath, out string transactionType)
        {
            transactionType = null;

            var location = Path.GetDirectoryName(filepath);

            if (!string.IsNullOrWhiteSpace(location))
            {
                transactionType = new DirectoryInfo(location).Name;
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each option key, looks up a public method on the request named after the QueryType
        /// value and taking exactly the value's runtime type, e.g. Filter(string). The returned
        /// request replaces the current one, so calls chain; keys with no matching method are
        /// skipped, and a null value throws when its type is read.
        /// </summary>
        private T AddQueryOptions<T>(QueryOptions queryOptions, T query) where T : IBaseRequest
        {
            if (queryOptions == null)
            {
                return query;
            }

            foreach (QueryType queryType in queryOptions.Keys)
            {
                object value = queryOptions[queryType];
                Type type = query.GetType();
                var method = type.GetMethod(queryType.ToString(), new[] { value.GetType() });
                if (method != null)
                {
                    query = (T)method.Invoke(query, new[] { value });
                }
            }
            return query;
        }

        /// <summary>
        /// Throws on the first null; the exception's parameter name is always "item", not the
        /// caller's argument name.
        /// </summary>
        private void Validate(params string[] itemsToCheck)
        {
            foreach (var item in itemsToCheck)
            {
                if (item == null)
                {
                    throw new ArgumentNullException(nameof(item));
                }
            }
        }

        private void Validate(Artefact artefact)
        {
            if (artefact is null)
            {
                throw new ArgumentNullException(nameof(artefact));
            }
        }

        /// <summary>
        /// A fresh client is created per call from the details the auth provider just filled, so
        /// credentials are never reused across requests.
        /// </summary>
        private IGraphServiceClient PrepareClient(out RequestDetails details, IAuthenticationProvider authProvider)
        {
            if (authProvider is null)
            {
                throw new ArgumentNullException(nameof(authProvider));
            }

            details = AuthenticateRequest(authProvider);

            return _artefactGraphServiceFactory.CreateNewClient(details, _httpMessageHandler, false);
        }

        private RequestDetails AuthenticateRequest(IAuthenticationProvider authenticationProvider)
        {
            var requestDetails = new RequestDetails();

            authenticationProvider.AuthenticateRequest(requestDetails);

            return requestDetails;
        }

        #region IDisposable Support
        /// <summary>
        /// Dispose only sets this flag; the base class releases nothing, and subclasses can
        /// override Dispose(bool) to free their own resources.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

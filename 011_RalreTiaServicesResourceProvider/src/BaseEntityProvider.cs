/*
 * Base for providers that carry out add, get, update, delete and metadata requests through
 * Microsoft Graph clients made by a factory. Each public operation validates its input and calls
 * the inherited PrepareClient to get a client and request details. It then hands off to an
 * abstract On*Async hook that derived providers implement. Protected helpers check access before
 * running an action, apply query options in memory or by reflection, and wrap entities as
 * VerbRequest records. Metadata joins a schema id and last-modified date from the derived provider
 * with a schema that comes from the cache or, on a miss, from the schema service.
 */
using Microsoft.Graph;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Exceptions;
using RalreTia.Extensions;
using RalreTia.Retry;
using RalreTia.Retry.Exceptions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Schema;
using RalreTia.TelemetryClient;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;

namespace RalreTia.Services.Resource.Provider.Graph
{
    public abstract class BaseEntityProvider<TFactory> : BaseProvider<TFactory>, IResourceProvider
                                                         where TFactory : IGraphServiceClientFactory
    {
        /// <summary>
        /// Loads a schema by id when the cache lacks it; in this class it is used only by
        /// GetSchema.
        /// </summary>
        private readonly ISchemaService _schemaService;

        /// <summary>
        /// Holds schema dictionaries keyed by schema id; it is set once in the constructor and is
        /// never null afterwards.
        /// </summary>
        protected ICache Cache { get; private set; }

        /// <summary>
        /// Verb prefixes for GenerateVerbs, which appends the entity's lower-cased type name to
        /// them.
        /// </summary>
        protected readonly string POST = "post";
        protected readonly string PATCH = "patch";

        /// <summary>
        /// A null schema service or cache throws ArgumentNullException; the factory and handler go
        /// to the base provider.
        /// </summary>
        public BaseEntityProvider(TFactory graphServiceClientFactory, HttpMessageHandler httpHandler, ISchemaService schema, ICache cache)
          : base(graphServiceClientFactory, httpHandler)
        {
            _schemaService = schema ?? throw new ArgumentNullException("schema");
            Cache = cache ?? throw new ArgumentNullException("cache");
        }

        public async Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            ValidateEntities(entities);
            // The Select is deferred: missing ids are filled in place only when OnAddAsync
            // enumerates the sequence, and an id already present is kept.
            entities = entities.Select(e => ConfirmEntityHasId(e));
            var api = PrepareClient(out RequestDetails details, authProvider);
            return await OnAddAsync(api, details, entities, queryOptions, cancellationToken);
        }

        private void ValidateEntities<T>(IEnumerable<T> entities) where T : ModelBase
        {
            // Count() walks the whole sequence, and an empty sequence throws the same
            // ArgumentNullException as a null one.
            if (entities == null || entities.Count() < 1)
            {
                throw new ArgumentNullException("entities");
            }
        }

        public async Task DeleteAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // With entities given, a blank id is allowed but each entity needs an id; with
            // entities null, id itself is required.
            Validate(id, entities);
            var graph = PrepareClient(out RequestDetails details, authProvider);
            await OnDeleteAsync(graph, details, entities, id, queryOptions, cancellationToken);
        }

        public async Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider authProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            return await PrivateGetAsync<T>(authProvider, queryOptions, null, cancellationToken);
        }

        public virtual async Task<T> GetAsync<T>(IAuthenticationProvider authProvider, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            Validate<T>(id, null);
            var result = await PrivateGetAsync<T>(authProvider, queryOptions, id, cancellationToken);
            // A null or empty result from OnGetAsync becomes an EntityNotFoundException naming the
            // id and the type.
            var item = result?.FirstOrDefault();
            if (item == null)
            {
                throw new EntityNotFoundException(string.Format(ResourceConstants.ErrorEntityNotFound, id, typeof(T).Name));
            }
            return item;
        }

        public async Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // ValidateEntities first rejects null or empty input, then Validate requires an id on
            // every entity, so the id argument may be blank here.
            ValidateEntities(entities);
            Validate(id, entities);
            var api = PrepareClient(out RequestDetails details, authProvider);
            return await OnUpdateAsync(api, details, entities, id, queryOptions, cancellationToken);
        }

        /// <summary>
        /// Returns false only for an AuthorisationException from the access check; any other
        /// exception from PrepareClient or HasAccessToEntity propagates.
        /// </summary>
        public async Task<bool> IsAuthorised<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            var graph = PrepareClient(out RequestDetails details, authProvider);

            try
            {
                await IsAuthorised<T>(graph, details, cancellationToken);
                return true;
            }
            catch (RalreTia.Services.Resource.Core.Exceptions.AuthorisationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs action only after the access check passes; a denied check throws
        /// AuthorisationException and the action is never invoked.
        /// </summary>
        protected async Task<IEnumerable<T>> InvokeAsync<T>(IGraphServiceClient graph, RequestDetails details, Func<Task<IEnumerable<T>>> action, CancellationToken cancellationToken)
        {
            await IsAuthorised<T>(graph, details, cancellationToken);
            return await action.Invoke();
        }

        private async Task IsAuthorised<T>(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken)
        {
            if (!await HasAccessToEntity<T>(graph, details, cancellationToken))
            {
                throw new RalreTia.Services.Resource.Core.Exceptions.AuthorisationException();
            }
        }

        protected T ConfirmEntityHasId<T>(T entity) where T : ModelBase
        {
            // Mutates the entity in place: a null, empty or whitespace id becomes a new GUID
            // string, and any other id is kept.
            entity.Id = string.IsNullOrWhiteSpace(entity.Id) ? Guid.NewGuid().ToString() : entity.Id;
            return entity;
        }

        protected T AddQueryOptions<T>(QueryOptions queryOptions, T query)
        {
            if (queryOptions == null)
            {
                return query;
            }

            foreach (var parameter in queryOptions.Keys)
            {
                // Calls, by reflection, the public method on the query's runtime type named by the
                // key, with the parameter types from GetParamTypes, passing the option value. The
                // result replaces query, so the calls chain in key order. Each key must match such
                // a method.
                query = (T)(query.GetType().GetMethod(parameter.ToString(), parameter.GetParamTypes())
                       .Invoke(query, new object[] { queryOptions[parameter] }));
            }
            return query;
        }

        /// <summary>
        /// Applies options in memory to entities already loaded; null options return the input
        /// unchanged, and each query type applies only when present. Example: 20 entities, a filter
        /// keeping 8, an order by name and a top of 3 give the first 3 of those 8 by name, then
        /// projected.
        /// </summary>
        protected IEnumerable<T> RunQueries<T>(IEnumerable<T> entities, QueryOptions options) where T : ModelBase
        {
            if (options == null)
            {
                return entities;
            }

            // Order is filter, then order, then top, then select, so sorting and filtering see the
            // unprojected entities.
            if (options.TryGetValue<Expression<Func<T, bool>>>(QueryType.Filter, out var filter))
            {
                entities = RunFilterQuery(entities, filter);
            }

            if (options.TryGetValue<IEnumerable<Tuple<OrderByDirection, Expression<Func<T, object>>>>>(QueryType.OrderBy, out var orderbies))
            {
                entities = RunOrderByQuery(entities, orderbies);
            }

            if (options.TryGetValue<int>(QueryType.Top, out var top))
            {
                entities = entities.Take(top);
            }

            if (options.TryGetValue<Expression<Func<T, T>>>(QueryType.Select, out var select))
            {
                entities = RunSelectQuery(entities, select);
            }

            return entities;
        }

        /// <summary>
        /// Reads one record. A record that can't be read is noted in parseErrors and its partly
        /// read entity is kept, so the caller can report valid and invalid entities together.
        /// </summary>
        protected T TransformRecord<T>(Func<T> transform, ConcurrentBag<EntityTransformationException> parseErrors) where T : ModelBase
        {
            try
            {
                return transform();
            }
            catch (EntityTransformationException e)
            {
                parseErrors.Add(e);
                // The exception's entity is cast to T, and a null entity is returned as null.
                return (T)e.Entity;
            }
        }

        protected IEnumerable<T> RunFilterQuery<T>(IEnumerable<T> entities, Expression<Func<T, bool>> filter)
        {
            // Compiles the expression on every call; Where is deferred, so the filter runs when
            // the result is enumerated.
            return entities.Where(filter.Compile());
        }

        protected IEnumerable<T> RunSelectQuery<T>(IEnumerable<T> entities, Expression<Func<T, T>> select)
        {
            return entities.Select(select.Compile());
        }

        protected IEnumerable<T> RunOrderByQuery<T>(IEnumerable<T> entities, IEnumerable<Tuple<OrderByDirection, Expression<Func<T, object>>>> orderby)
        {
            // An empty list leaves entities in their input order.
            if (orderby.Count() < 1)
            {
                return entities;
            }

            // The first key sorts with OrderBy and each later key uses ThenBy, so it only breaks
            // ties. Example: (Ascending, Name), (Descending, Created) sorts by name and, within
            // equal names, newest first.
            var first = orderby.First();
            var ordered = OrderEntities(entities, first.Item1, first.Item2.Compile());

            for (var i = 1; i < orderby.Count(); i++)
            {
                var order = orderby.ElementAt(i);
                ordered = SecondaryOrderEntities(ordered, order.Item1, order.Item2.Compile());
            }

            return ordered;
        }

        protected PropertyInfo[] ExtractProps(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        }

        protected IOrderedEnumerable<T> OrderEntities<T>(IEnumerable<T> entities, OrderByDirection direction, Func<T, object> function)
        {
            // Any direction other than Ascending sorts descending.
            return direction == OrderByDirection.Ascending ?
                entities.OrderBy(function) : entities.OrderByDescending(function);
        }

        protected IOrderedEnumerable<T> SecondaryOrderEntities<T>(IOrderedEnumerable<T> entities, OrderByDirection direction, Func<T, object> function)
        {
            return direction == OrderByDirection.Ascending ?
                entities.ThenBy(function) : entities.ThenByDescending(function);
        }

        /// <summary>
        /// Wraps each entity that is not already a VerbRequest in a new VerbRequest. It carries a
        /// fresh id, UTC timestamps, the caller's client id and user email, and the entity as
        /// compact JSON without nulls. VerbRequest items pass through unchanged.
        /// </summary>
        protected IEnumerable<VerbRequest> GenerateVerbs<T>(RequestDetails details, IEnumerable<T> entities, string verbType) where T : ModelBase, new()
        {
            return entities.Select(e =>
            {
                if (!(e is VerbRequest))
                {
                    // Verb joins the prefix and the lower-cased runtime type name, so PATCH on an
                    // Invoice entity gives "patchinvoice". Because Select is deferred, each
                    // enumeration builds new requests with new ids and times.
                    return new VerbRequest
                    {
                        Id = Guid.NewGuid().ToString(),
                        Created = DateTime.UtcNow,
                        LastModified = DateTime.UtcNow,
                        Verb = verbType + e.GetType().Name.ToLower(),
                        ClientId = details.ClientId,
                        UserId = details.UserEmail,
                        Payload = e.ToJson(Formatting.None, new JsonSerializerSettings()
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        })
                    };
                }

                return e as VerbRequest;
            });
        }

        /// <summary>
        /// Shared by GetAllAsync, which passes a null id, and by GetAsync; each call prepares its
        /// own client.
        /// </summary>
        private async Task<IEnumerable<T>> PrivateGetAsync<T>(IAuthenticationProvider authProvider, QueryOptions queryOptions, string id, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var api = PrepareClient(out RequestDetails details, authProvider);
            return await OnGetAsync<T>(api, details, id, queryOptions, cancellationToken);
        }

        private void Validate<T>(string id, IEnumerable<T> entities) where T : ModelBase
        {
            // With entities null, a blank id throws; with entities present, id is ignored and each
            // entity's Id is checked by recursing with null entities. A non-null but empty list
            // passes. The exception names "id" in both cases.
            if (string.IsNullOrWhiteSpace(id) && entities == null)
            {
                throw new ArgumentNullException("id");
            }

            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    Validate<T>(entity.Id, null);
                }
            }
        }

        protected abstract Task<IEnumerable<T>> OnUpdateAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        /// <summary>
        /// Receives a null id from GetAllAsync; GetAsync keeps only the first item of the result.
        /// </summary>
        protected abstract Task<IEnumerable<T>> OnGetAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        protected abstract Task OnDeleteAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        /// <summary>
        /// Receives a deferred sequence whose missing ids are assigned as it is enumerated.
        /// </summary>
        protected abstract Task<IEnumerable<T>> OnAddAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        /// <summary>
        /// A false result makes IsAuthorised throw AuthorisationException, which the public
        /// IsAuthorised turns into false.
        /// </summary>
        protected abstract Task<bool> HasAccessToEntity<T>(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken, bool isSensitive = false);

        public async Task<T> GetMetaDataAsync<T>(IAuthenticationProvider authenticationProvider,
                                                 QueryOptions queryOptions,
                                                 CancellationToken cancellationToken)
            where T : BaseMetaData, new()
        {
            // Both lookups start before either is awaited, so they run concurrently; the schema is
            // loaded only after the id is known.
            var schemaIdTask = GetSchemaId<T>(authenticationProvider, cancellationToken);
            var lastModdedTask = GetEntityLastModifiedDate<T>(authenticationProvider, cancellationToken);

            var schemaId = await schemaIdTask;
            var lastModified = await lastModdedTask;

            var schemaDictionary = await GetSchema(schemaId);

            return await MetaData.FromSchema<T>(schemaId, schemaDictionary, lastModified);
        }

        private async Task<IDictionary<string, JToken>> GetSchema(string schemaId)
        {
            if (Cache.TryGet(schemaId, out IDictionary<string, JToken> fieldMetaData))
            {
                return await Task.FromResult(fieldMetaData);
            }

            fieldMetaData = await _schemaService.GetSchemaAsync(schemaId);

            // A null schema throws NullReferenceException with a message naming the id, and
            // nothing is cached.
            if (fieldMetaData == null)
            {
                throw new NullReferenceException(string.Format(ResourceConstants.ErrorUnableToRetrieveSchema, schemaId));
            }

            // Only non-null schemas reach the cache, so later calls with the same id skip the
            // service.
            Cache.AddOrUpdate(schemaId, fieldMetaData);

            return fieldMetaData;
        }

        protected bool IsExceptionANotFoundException(ServiceException ex)
        {
            // When an inner exception exists, only its type decides, and the status code and error
            // code are not checked.
            if (ex.InnerException != null)
            {
                return ex.InnerException is ResourceNotFoundException;
            }

            // Otherwise a 404 status, or an error code equal to the camel-cased ItemNotFound name,
            // counts as not found.
            return ex.StatusCode == HttpStatusCode.NotFound
              || ex.Error?.Code == GraphErrorCode.ItemNotFound.ToString().ToCamelCase();
        }

        /// <summary>
        /// Its result is the key for both the cache and the schema service.
        /// </summary>
        protected abstract Task<string> GetSchemaId<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
            where T : BaseMetaData;

        protected abstract Task<DateTime?> GetEntityLastModifiedDate<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
            where T : BaseMetaData;
    }
}

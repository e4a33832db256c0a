/*
 * Wraps another resource provider so that adds and updates are validated against a JSON schema
 * before they are forwarded, and read entities get a schema id filled in when they lack one.
 * Writes go through InvokeAsync. It resolves each entity's schema id, either from the entity or
 * from a per-group "contract" setting cached in the ICache, fetches that schema, and runs a
 * Validator on the entity. Valid entities are still forwarded to the inner provider before a
 * ValidationException reports any failures, so a mixed batch is partly persisted. Delete, metadata
 * and authorisation calls pass straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreTia.Components.Validation.DynamicSchema;
using RalreTia.Exceptions;
using RalreTia.Extensions;
using RalreTia.Helpers;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Schema;
namespace RalreTia.Components.Validation.Providers
{
    public class ValidatingResourceProvider : IResourceProvider
    {
        private readonly IResourceProvider _provider;
        private readonly ISchemaService _schemaService;
        private readonly ICache _cache;

        public ValidatingResourceProvider(IResourceProvider innerResourceProvider, ISchemaService schemaService, ICache cache)
        {
            _provider = innerResourceProvider ?? throw new ArgumentNullException(nameof(innerResourceProvider));
            _schemaService = schemaService ?? throw new ArgumentNullException(nameof(schemaService));
            _cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        /// <summary>
        /// Passes a null id because adding targets no existing resource, and AddEntitiesAsync
        /// ignores the id anyway.
        /// </summary>
        public async Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            return await InvokeAsync(authProvider, entities, null, AddEntitiesAsync, queryOptions, cancellationToken);
        }

        /// <summary>
        /// Deletes are forwarded without any schema validation.
        /// </summary>
        public async Task DeleteAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            await _provider.DeleteAsync(authProvider, entities, id, queryOptions, cancellationToken);
        }

        public async Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider authProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // default(T) is null for a model class, so the lookup skips the entity and resolves
            // the id from the settings by type name or by the default key.
            var schemaId = await GetSchemaId(default(T), authProvider, cancellationToken);
            var results = await _provider.GetAllAsync<T>(authProvider, queryOptions, cancellationToken);
            return await AddSchemaToCollection(schemaId, results);
        }

        public async Task<T> GetAsync<T>(IAuthenticationProvider authProvider, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var schemaId = await GetSchemaId(default(T), authProvider, cancellationToken);
            var result = await _provider.GetAsync<T>(authProvider, id, queryOptions, cancellationToken);
            // A null result from the inner provider is returned unchanged.
            return AddSchemaToEntity(schemaId, result);
        }
        public async Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            return await InvokeAsync(authProvider, entities, id, UpdateEntitiesAsync, queryOptions, cancellationToken);
        }

        private async Task<IEnumerable<T1>> InvokeAsync<T1>(IAuthenticationProvider authProvider, IEnumerable<T1> entities, string id, Func<IAuthenticationProvider, IEnumerable<T1>, string, QueryOptions, CancellationToken, Task<IEnumerable<T1>>> action, QueryOptions queryOptions, CancellationToken cancellationToken) where T1 : ModelBase, new()
        {
            var results = await ValidateEntities(authProvider, entities, cancellationToken);

            // This query is lazy. Any() and the inner provider both evaluate it, and each time it
            // casts Entity back to T1.
            var validEntities = results.Where(r => r.IsValid).Select(r => r.Entity as T1);
            IEnumerable<T1> resultEntities = null;
            // When every entity fails, the inner provider is not called at all.
            if (validEntities.Any())
            {
                resultEntities = await action(authProvider, validEntities, id, queryOptions, cancellationToken);
            }

            // The throw comes after the forward, so valid entities are already saved. For example,
            // three entities with one failure means two are sent on, then the exception lists all
            // three results: two valid and one invalid.
            if (results.Any(r => !r.IsValid))
            {
                throw new ValidationException(results.ToList());
            }

            // An empty input batch produces no results, makes no inner call and does not throw, so
            // it returns an empty list.
            return resultEntities ?? new List<T1>();
        }

        public async Task<T> GetMetaDataAsync<T>(IAuthenticationProvider authenticationProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : BaseMetaData, new()
        {
            return await _provider.GetMetaDataAsync<T>(authenticationProvider, queryOptions, cancellationToken);
        }

        public async Task<bool> IsAuthorised<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            return await _provider.IsAuthorised<T>(authProvider, cancellationToken);
        }

        /// <summary>
        /// Adapts the inner AddAsync to the delegate shape InvokeAsync expects. The id argument is
        /// unused.
        /// </summary>
        private async Task<IEnumerable<T>> AddEntitiesAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            return await _provider.AddAsync(authProvider, entities, queryOptions, cancellationToken);
        }

        private async Task<IEnumerable<T>> UpdateEntitiesAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            return await _provider.UpdateAsync(authProvider, entities, id, queryOptions, cancellationToken);
        }

        /// <summary>
        /// Entities are validated one at a time and in order. Each one may name its own schema id,
        /// and a schema or settings failure stops the batch before anything is forwarded.
        /// </summary>
        private async Task<IEnumerable<ValidationResult>> ValidateEntities<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            List<ValidationResult> aggregatedValidationResults = new List<ValidationResult>();

            foreach (T entity in entities)
            {
                var schema = await GetSchema(authProvider, entity, cancellationToken);
                aggregatedValidationResults.Add(ValidateEntity(entity, schema));
            }

            return aggregatedValidationResults;
        }

        /// <summary>
        /// Each entity is stamped on a thread-pool task. Task.WhenAll returns the entities in input
        /// order, and the same instances are changed in place.
        /// </summary>
        private async Task<IEnumerable<T>> AddSchemaToCollection<T>(string schemaId, IEnumerable<T> results) where T : ModelBase, new() =>
            await Task.WhenAll(results.Select(e => Task.Run(() => AddSchemaToEntity(schemaId, e))));

        /// <summary>
        /// An existing non-blank Schema is kept. Only blank or whitespace values are overwritten.
        /// </summary>
        private T AddSchemaToEntity<T>(string schemaId, T entity) where T : ModelBase, new()
        {
            if (entity != null && string.IsNullOrWhiteSpace(entity.Schema))
            {
                entity.Schema = schemaId;
            }
            return entity;
        }
        private ValidationResult ValidateEntity<T>(T entity, IDictionary<string, JToken> schema) where T : ModelBase, new()
        {
            // The Validator's return value is discarded, and the result comes only from the out
            // parameter.
            new Validator(schema, excludedFields: new List<string>() { "verbRequest.hash", "verbResponse.hash" })
                .ValidateContract(entity, out ValidationResult result, includeUnknownProperties: false);
            return result;
        }

        private async Task<IDictionary<string, JToken>> GetSchema<T>(IAuthenticationProvider authProvider, T entity, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var schemaId = await GetSchemaId(entity, authProvider, cancellationToken);
            var schema = await _schemaService.GetSchemaAsync(schemaId);

            // A null schema throws rather than letting the entity count as valid.
            if (schema == null)
            {
                throw new Validation.Exceptions.NullSchemaException(ResourceConstants.SchemaIsRequired);
            }

            return schema;
        }

        /// <summary>
        /// The id is chosen in this order: the entity's own non-blank Schema, then the settings
        /// entry named after the static type argument T through ToCamelCase, then the entry under
        /// the default key. The lookup uses T, not the entity's runtime type.
        /// </summary>
        private async Task<string> GetSchemaId<T>(T entity, IAuthenticationProvider authProvider, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var schemaId = entity?.Schema;

            if (!string.IsNullOrWhiteSpace(schemaId))
            {
                return await Task.FromResult(schemaId);
            }
            
            var defaultSchemaSettings = await GetSchemaSettings(authProvider, cancellationToken);

            if (defaultSchemaSettings != null)
            {
                if (defaultSchemaSettings.TryGetValue(typeof(T).Name.ToCamelCase(), out var idToken))
                {
                    return idToken.ToString();
                }
                if (defaultSchemaSettings.TryGetValue(ValidationConstants.Default, out var global))
                {
                    return global.ToString();
                }
            }

            // Returned when no id is found on the entity, when no settings exist, or when neither
            // key is present.
            return string.Empty;
        }

        private async Task<JObject> GetSchemaSettings(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            var request = GetRequestDetails(authProvider);
            // Settings are cached per group, so entities from different groups never share a
            // cached contract.
            var key = $"{request.GroupId}.{Constants.SETTINGS}";
            // Only successfully parsed settings are cached. A missing or unparseable contract
            // setting therefore triggers a fresh settings fetch on every call.
            if (_cache.TryGet(key, out JObject cachedValue))
            {
                return await Task.FromResult(cachedValue);
            }

            var settings = await _provider.GetAllAsync<Setting>(authProvider, null, cancellationToken);
            // The setting name is matched against "contract" ignoring case, and the first match
            // wins.
            var contract = settings.FirstOrDefault(s => s.Name.Equals(ValidationConstants.Contract, StringComparison.InvariantCultureIgnoreCase));

            if (contract != null && JsonHelper.TryParseJson(contract.Value, out JObject value))
            {
                _cache.AddOrUpdate(key, value);
                return value;
            }

            return null;
        }

        private RequestDetails GetRequestDetails(IAuthenticationProvider authenticationProvider)
        {
            var request = new RequestDetails();
            // The authentication provider fills in the request details, and that is where GroupId
            // comes from.
            authenticationProvider.AuthenticateRequest(request);
            return request;
        }

        #region IDisposable Support
        /// <summary>
        /// The flag makes repeated Dispose calls dispose the inner provider only once.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _provider.Dispose();
                }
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

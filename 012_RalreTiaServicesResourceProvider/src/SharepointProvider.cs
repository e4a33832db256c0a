/*
 * Serves entity create, read, update and delete against SharePoint lists through a Graph client
 * factory, with each entity type mapped to a list and each record to a list item. Every operation
 * is wrapped in the base class's InvokeAsync. Reads fetch list items, transform them in parallel,
 * apply the query options, and merge in records from a sensitive companion list when the group has
 * one. Deletes remove the item from the main list and, when it exists, from the sensitive list.
 * The group's list names and its schema settings JSON are kept in the shared Cache under
 * group-scoped keys, and schema ids are resolved from a contract setting read through this
 * provider's own get path.
 */
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Extensions;
using RalreTia.Helpers;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Extensions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Core.Services;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Graph.Extensions;
using RalreTia.Services.Schema;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;

namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    public class SharepointProvider : BaseEntityProvider<ISharePointGraphServiceClientFactory>
    {
        /// <summary>
        /// The convenience constructors all lead to the four-argument one; without a factory they
        /// build a SharePointGraphServiceClientFactory around a new SharepointTransformer, and
        /// without a handler they pass null.
        /// </summary>
        public SharepointProvider(ISchemaService schema, ICache cache) : this(new SharePointGraphServiceClientFactory(new SharepointTransformer()), null, schema, cache) { }

        public SharepointProvider(HttpMessageHandler httpHandler, ISchemaService schema, ICache cache) : this(new SharePointGraphServiceClientFactory(new SharepointTransformer()), httpHandler, schema, cache) { }

        public SharepointProvider(ISharePointGraphServiceClientFactory graphServiceClientFactory, ISchemaService schema, ICache cache) : this(graphServiceClientFactory, null, schema, cache) { }

        public SharepointProvider(ISharePointGraphServiceClientFactory graphServiceClientFactory, HttpMessageHandler httpHandler, ISchemaService schema, ICache cache) : base(graphServiceClientFactory, httpHandler, schema, cache) { }

        protected async override Task<IEnumerable<T>> OnAddAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // Add and update share AddVerbAsync and differ only in the verb, POST here and PATCH
            // below.
            return await InvokeAsync(client, details, async () => await AddVerbAsync(client, details, entities, POST, queryOptions, cancellationToken), cancellationToken);
        }

        protected async override Task<IEnumerable<T>> OnUpdateAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            return await InvokeAsync(client, details, async () => await AddVerbAsync(client, details, entities, PATCH, queryOptions, cancellationToken), cancellationToken);
        }

        protected async override Task<IEnumerable<T>> OnGetAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            return await InvokeAsync(client, details, async () => await GetAsync<T>(client, details, id, queryOptions, cancellationToken), cancellationToken);
        }

        protected async override Task OnDeleteAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // The lambda returns null so the delete fits the InvokeAsync overload that expects a
            // result.
            await InvokeAsync<T>(client, details, async () => { await DeleteAsync(client, details, id, entities, queryOptions, cancellationToken); return null; }, cancellationToken);
        }

        protected async override Task<string> GetSchemaId<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            // Null when the group has no parseable contract setting, in which case the method
            // returns an empty string.
            JObject setttings = await GetSchemaSettings(authenticationProvider, cancellationToken);
            var typeId = string.Empty;
            // The settings object is keyed by the camel-cased name of T; a key for the type wins
            // over the Constants.DEFAULT entry, which is used only when the type has no key.
            string entityName = typeof(T).Name.ToCamelCase();
            if (setttings != null && setttings.TryGetValue(entityName, out JToken tempId))
            {
                typeId = tempId.ToString();
            }
            else if (setttings != null && setttings.TryGetValue(Constants.DEFAULT, out JToken defaultId))
            {
                typeId = defaultId.ToString();
            }
            return await Task.FromResult(typeId);
        }

        protected async override Task<DateTime?> GetEntityLastModifiedDate<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            try
            {
                // Unauthorised callers skip the request entirely and get null.
                if (await IsAuthorised<T>(authenticationProvider, cancellationToken))
                {
                    IGraphServiceClient graph = PrepareClient(out RequestDetails details, authenticationProvider);
                    // The false flag selects the main list rather than the sensitive one.
                    IListRequest listRequest = _graphServiceClientFactory.GetListRequest<T>(graph, details.GroupId, false);
                    
                    List listData = await listRequest.GetAsync(cancellationToken);
                    // The list's own modification time is used, converted to UTC; a list without
                    // one yields null.
                    return listData.LastModifiedDateTime?.UtcDateTime;
                }
            }
            catch (ServiceException serviceException)
            {
                // A not-found response means the list does not exist and is reported as null; any
                // other service error is rethrown.
                if (!IsExceptionANotFoundException(serviceException))
                    throw;
            }

            return null;
        }

        /// <summary>
        /// Determine if we can actually 'Sense' this object. Some entities, like the Security Principals are
        /// not mapped to actual Groups on some servers, meaning the Endpoint doesn't exist. In this case 
        /// don't attempt any service calls for such resources.
        /// </summary>
        protected async override Task<bool> HasAccessToEntity<T>(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken, bool isSensitive = false)
        {
            // The group's list names come from cache when present, so repeated access checks cost
            // one request per group.
            var lists = await GetListsAsync(graph, details, cancellationToken);
            // The transformer maps T, and the sensitive flag, to a list display name; access means
            // a list with exactly that name exists.
            string name = _graphServiceClientFactory.Transformer.Transform<T>(isSensitive);
            return lists.Contains(name);
        }

        private async Task<IEnumerable<string>> GetListsAsync(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken)
        {
            // The key depends only on the group, so one cached name set serves every entity type
            // in that group.
            string key = $"{typeof(SharepointProvider).Name}:{details.GroupId}";

            if (Cache.TryGet(key, out IEnumerable<string> lists))
                return await Task.FromResult(lists);

            // Only DisplayName is selected, which keeps the response small since nothing else is
            // read.
            var response = await _graphServiceClientFactory.GetListCollectionRequest(graph, details.GroupId).Select(list => list.DisplayName).GetAsync(cancellationToken);

            var names = response.Select(item => item.DisplayName);
            Cache.AddOrUpdate(key, names);

            return names;
        }

        private async Task DeleteAsync<T>(IGraphServiceClient client, RequestDetails details, string id, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // A bare id is used only when no entity collection is given; a non-null but empty
            // collection deletes nothing, even with an id.
            if (entities == null && !string.IsNullOrEmpty(id))
            {
                await DeleteListItemAsync<T>(client, details, id, queryOptions, cancellationToken);
            }

            if (entities != null && entities.Any())
            {
                // Each entity is deleted concurrently by its own Id, and any failure surfaces
                // through Task.WhenAll.
                await Task.WhenAll(entities.Select(entity => Task.Run(async () => { await DeleteListItemAsync<T>(client, details, entity.Id, queryOptions, cancellationToken); })));
            }
        }

        private async Task DeleteListItemAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase
        {
            // The sensitive list is checked once before the tasks start, so the second deletion is
            // only queued when that list exists.
            bool hasAccessToSensitiveList = await HasAccessToEntity<T>(client, details, cancellationToken, true);
            List<Task> deletionTasks = new List<Task>
            {
                Task.Run(async () =>
                {
                    ListItem li = await GetListItem<T>(client, details, id, queryOptions, false, cancellationToken);
                    // The main list item must exist, or EntityNotFoundException is thrown; a
                    // missing sensitive item is not an error.
                    if (li == null)
                    {
                        throw new EntityNotFoundException(string.Format(Constants.NotFound, id));
                    }
                    // Deletion uses the list item's own Id returned by the lookup, not the entity
                    // id that was searched for.
                    await _graphServiceClientFactory.GetListItemRequest<T>(client, details.GroupId, li.Id).DeleteAsync(cancellationToken);
                })
            };

            if (hasAccessToSensitiveList)
            {
                deletionTasks.Add(
                    Task.Run(async () =>
                    {
                        ListItem li = await GetListItem<T>(client, details, id, queryOptions, true, cancellationToken);
                        if (li != null)
                        {
                            await _graphServiceClientFactory.GetListItemRequest<T>(client, details.GroupId, li.Id, true).DeleteAsync(cancellationToken);
                        }
                    })
                );
            }

            // Both deletions are already running, so a not-found in the main list does not stop
            // the sensitive deletion from being attempted.
            await Task.WhenAll(deletionTasks);
        }

        private async Task<IEnumerable<T>> AddVerbAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string verbType, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // isGetMethod false lets the transformer build options suitable for a write.
            var request = BuildRequestObject<VerbRequest>(client, details.GroupId, queryOptions, isGetMethod: false);

            // GenerateVerbs wraps each entity with the verb; each one is turned into a ListItem
            // and posted concurrently.
            var data = GenerateVerbs(details, entities, verbType).Select(e =>
            {
                ListItem transform = _graphServiceClientFactory.Transformer.Transform(e);
                return request.AddAsync(transform, cancellationToken);
            });

            await Task.WhenAll(data);

            // The caller gets back the input entities, not anything the service returned.
            return entities;
        }

        private async Task<IEnumerable<T>> GetAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // The false flag reads the main list; sensitive fields are fetched separately below.
            var items = await GetListItems<T>(client, details, id, queryOptions, false, cancellationToken);

            // Each record that can't be read is noted in parseErrors, for the throw below.
            var parseErrors = new ConcurrentBag<EntityTransformationException>();
            Task<T>[] tasks = items
                .Select(li => Task.Run(() => TransformRecord(() => _graphServiceClientFactory.Transformer.Transform<T>(li), parseErrors))).ToArray();
            T[] transformedItems = await Task.WhenAll(tasks);

            // The transformed array is enumerated from here on, so the transforms run only once
            IEnumerable<T> entities = transformedItems.AsEnumerable();

            // Query options run on the main records before the merge, so the sensitive records are
            // merged only into the filtered result.
            entities = RunQueries(entities, queryOptions);

            // The sensitive list is read only when the group actually has one, which avoids
            // requests to a list that does not exist.
            if (await HasAccessToEntity<T>(client, details, cancellationToken, true))
            {
                IEnumerable<T> sensitiveFields = await FetchAndTransformSensitiveEntities<T>(client, details, id, queryOptions, cancellationToken, parseErrors);
                if (sensitiveFields.Any())
                {
                    // Merging happens only when sensitive records came back; otherwise the main
                    // records are returned unchanged.
                    entities = await _graphServiceClientFactory.Transformer.Merge(entities, sensitiveFields);
                }
            }

            // Failures from both the main and sensitive transforms end up in the same bag; the
            // exception carries the records that did convert, so callers can still use them.
            if (parseErrors.Any())
            {
                throw new TransformationException(entities, parseErrors.AsEnumerable());
            }

            return entities;
        }

        private async Task<IEnumerable<T>> FetchAndTransformSensitiveEntities<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions options, CancellationToken cancellationToken, ConcurrentBag<EntityTransformationException> parseErrors) where T : ModelBase, new()
        {
            // Sensitive items are transformed in sensitive mode and report failures into the
            // caller's shared parseErrors bag.
            IEnumerable<Task<T>> resultsCollection = (await GetListItems<T>(client, details, id, options, isSensitive: true, cancellationToken)).Select(li => Task.Run(() => TransformRecord(() => _graphServiceClientFactory.Transformer.Transform<T>(li, isSensitive: true), parseErrors)));

            return await Task.WhenAll(resultsCollection);
        }

        private async Task<ListItem> GetListItem<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, bool isSensitive, CancellationToken cancellationToken) where T : ModelBase
        {
            IEnumerable<ListItem> response = await GetListItems<T>(client, details, id, queryOptions, isSensitive, cancellationToken);
            // Null when the lookup matches nothing, which DeleteListItemAsync treats as not found
            // for the main list.
            return response.FirstOrDefault();
        }

        private async Task<IEnumerable<ListItem>> GetListItems<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, bool isSensitive, CancellationToken cancellationToken) where T : ModelBase
        {
            var request = BuildRequestObject<T>(client, details.GroupId, queryOptions, id, isSensitive);
            var result = await request.GetAsync(cancellationToken);

            // Single-id lookups and Top-limited queries keep only the first page; for example, a
            // query with Top 10 is never expanded. Every other query follows all pages.
            if (!string.IsNullOrWhiteSpace(id) || (queryOptions != null && queryOptions.TryGetValue(QueryType.Top, out int _)))
                return result;

            return await result.ResolveAllPagesAsync();
        }

        private IListItemsCollectionRequest BuildRequestObject<T>(IGraphServiceClient graph, string groupId, QueryOptions queryOptions = null, string id = null, bool isSensitive = false, bool isGetMethod = true)
        {
            // The transformer converts the caller's options and the id into Graph query options,
            // and the result may differ between reads and writes.
            QueryOptions options = _graphServiceClientFactory.Transformer.ParseQueryOptions(queryOptions, id, isGetMethod);
            IListItemsCollectionRequest request = _graphServiceClientFactory.GetListItemCollectionRequest<T>(graph, groupId, isSensitive);
            // AddQueryOptions applies those converted options to the list item collection request.
            return AddQueryOptions(options, request);
        }

        #region SharepointSettings

        private async Task<JObject> GetSchemaSettings(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            IGraphServiceClient client = PrepareClient(out RequestDetails details, authenticationProvider);
            // The key is scoped to the group, and its format differs from the list-name key, so
            // the two cache entries cannot collide.
            var key = $"{details.GroupId}.{Constants.SETTINGS}";

            if (Cache.TryGet(key, out JObject settings))
                return await Task.FromResult(settings);

            // The settings are read through OnGetAsync like any other entity, so they are also
            // merged with a sensitive Setting list when one exists.
            IEnumerable<Setting> sp = await OnGetAsync<Setting>(client, details, null, null, cancellationToken);

            // The contract entry is found by a case-insensitive match on its name.
            Setting contract = sp.FirstOrDefault(s => s.Name.Equals(Constants.CONTRACT, StringComparison.InvariantCultureIgnoreCase));

            // Only a contract that parses as JSON is cached; a missing or unparseable one returns
            // null without caching, so the next call reads the settings again.
            if (contract != null && JsonHelper.TryParseJson(contract.Value, out JObject customSchema))
            {
                Cache.AddOrUpdate(key, customSchema);
                return customSchema;
            }

            return null;
        }

        #endregion

    }
}

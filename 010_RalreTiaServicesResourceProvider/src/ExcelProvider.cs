/*
 * Exposes entities stored as rows of Excel workbook tables through Microsoft Graph, on top of a
 * base provider that supplies the client, request details, authorisation checks and the cache. Add
 * and update do not write entity rows directly: they turn the entities into verb records and
 * append them as a row to the verb table inside a workbook session. Get and delete read the
 * entity's own table rows and map them through the factory's transformer, using column headers.
 * Table ids, column headers, the schema contract and the folder's file names are cached under keys
 * built from the group id, so only the first call per group and type queries Graph for them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Extensions;
using RalreTia.Helpers;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Provider.Excel.Extensions;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Graph.Extensions;
using RalreTia.Services.Schema;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;

namespace RalreTia.Services.Resource.Provider.Excel
{
    /// <summary>
    /// The generic argument fixes the factory type, so _graphServiceClientFactory offers the
    /// Excel-specific requests and the Transformer used throughout this class.
    /// </summary>
    public class ExcelProvider : BaseEntityProvider<IExcelGraphServiceClientFactory>
    {
        /// <summary>
        /// Builds a default factory around a new ExcelTransformer and passes a null message handler
        /// to the base.
        /// </summary>
        public ExcelProvider(ISchemaService schema, ICache cache) : this(new ExcelGraphServiceClientFactory(new ExcelTransformer()), null, schema, cache)
        {
        }

        /// <summary>
        /// Same default factory, but Graph traffic goes through the supplied handler.
        /// </summary>
        public ExcelProvider(HttpMessageHandler httpHandler, ISchemaService schema, ICache cache) : this(new ExcelGraphServiceClientFactory(new ExcelTransformer()), httpHandler, schema, cache)
        {
        }

        public ExcelProvider(IExcelGraphServiceClientFactory graphServiceClientFactory, ISchemaService schema, ICache cache) : this(graphServiceClientFactory, null, schema, cache)
        {
        }

        public ExcelProvider(IExcelGraphServiceClientFactory graphServiceClientFactory, HttpMessageHandler httpHandler, ISchemaService schema, ICache cache) : base(graphServiceClientFactory, httpHandler, schema, cache)
        {
        }

        protected override async Task<IEnumerable<T>> OnAddAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // The entities are sent as POST verbs, not written as rows of their own table.
            return await InvokeAsync<T>(client, details, async () => await AddVerbAsync(client, details, entities, POST, queryOptions, cancellationToken), cancellationToken);
        }

        protected override async Task<IEnumerable<T>> OnUpdateAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // Same path as add but with the PATCH verb.
            return await InvokeAsync<T>(client, details, async () => await AddVerbAsync(client, details, entities, PATCH, queryOptions, cancellationToken), cancellationToken);
        }

        protected override async Task OnDeleteAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // InvokeAsync expects a delegate that returns a result, so the delete lambda returns
            // null after the rows are removed.
            await InvokeAsync<T>(client, details, async () =>
            {
                await DeleteAsync(client, details, entities, id, queryOptions, cancellationToken);
                return null;
            }, cancellationToken);
        }

        protected override async Task<IEnumerable<T>> OnGetAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            return await InvokeAsync<T>(client, details, async () => await GetAsync<T>(client, details, id, queryOptions, cancellationToken), cancellationToken);
        }

        protected override async Task<string> GetSchemaId<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            // Settings come from the contract JSON, which is cached per group after the first
            // read.
            var settings = await GetSchemaSettings(authenticationProvider, cancellationToken);
            if (settings != null)
            {
                // A key matching the camel-cased type name takes precedence over the DEFAULT
                // entry.
                if (settings.TryGetValue(typeof(T).Name.ToCamelCase(), out var id))
                {
                    return id.ToString();
                }

                if (settings.TryGetValue(Constants.DEFAULT, out var def))
                {
                    return def.ToString();
                }
            }

            // An empty string means no settings were found, or neither key is present in them.
            return await Task.FromResult(string.Empty);
        }

        protected override async Task<DateTime?> GetEntityLastModifiedDate<T>(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            try
            {
                // Without access, the method returns null and never requests the file metadata.
                var hasAccess = await IsAuthorised<T>(authenticationProvider, cancellationToken);
                if (hasAccess)
                {
                    var graph = PrepareClient(out var details, authenticationProvider);

                    // The request targets the OneDrive item for T's workbook in the group's drive.
                    var request = _graphServiceClientFactory.GetOneDriveItemRequest<T>(graph, details.GroupId);

                    // Get File Metadata from OneDrive
                    var file = await request.GetAsync(cancellationToken);
                    // A file with no modified time also yields null, the same as no access.
                    if (file.LastModifiedDateTime.HasValue)
                    {
                        return file.LastModifiedDateTime.Value.UtcDateTime;
                    }
                }

                return null;
            }
            catch (ServiceException e)
            {
                // A not-found Graph error is reported as "no date" rather than as a failure; any
                // other service error is rethrown.
                if (IsExceptionANotFoundException(e))
                {
                    return null;
                }

                throw;
            }
        }

        protected override async Task<bool> HasAccessToEntity<T>(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken, bool isSensitive = false)
        {
            // Access means the group's folder contains a workbook for T, which is judged from the
            // cached file-name list.
            var workBookNames = await GetWorkBookNamesAsync(graph, details, cancellationToken);
            // Verb types look for the VERB_SHEET name; other types look for the camel-cased type
            // name joined to the Excel file extension by a dot.
            var search = typeof(T).IsVerbType() ? Constants.VERB_SHEET : $"{typeof(T).Name.ToCamelCase()}.{Constants.EXCEL_FILE_EXTENSION}";
            // Contains on strings is an exact, case-sensitive match on the file name.
            return workBookNames.Contains(search);
        }

        private async Task<IEnumerable<T>> AddVerbAsync<T>(IGraphServiceClient graph, RequestDetails details, IEnumerable<T> entities, string verbType, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // The verbs carry the entities and the verb type; every write lands in the VerbRequest
            // table, whatever T is.
            var verbs = GenerateVerbs(details, entities, verbType);
            WorkbookSessionInfo session = null;
            IWorkbookTableColumnsCollectionPage verbHeaders = null;

            // Session creation and the header fetch run in parallel; each task assigns a captured
            // local, so those locals are read only after WhenAll.
            var tasks = new Task[]
            {
                Task.Run(async () => session = await _graphServiceClientFactory.GetWorkbookCreateSessionRequest<VerbRequest>(graph, details.GroupId).PostAsync(cancellationToken)),
                Task.Run(async () => verbHeaders = await GetColumnHeaders<VerbRequest>(graph, details.GroupId, cancellationToken))
            };

            try
            {
                // If either task fails, WhenAll throws; the finally block still closes a session
                // that was opened.
                await Task.WhenAll(tasks);

                // The headers give the transformer the verb table's column layout for building the
                // row.
                var row = _graphServiceClientFactory.Transformer.Transform(verbs, verbHeaders);
                // Passing the session id binds the row insert to the open workbook session.
                var req = await BuildRequestObject<VerbRequest>(graph, details.GroupId, queryOptions, cancellationToken, session.Id);
                await req.AddAsync(row, cancellationToken);
                // The caller gets back the entities it passed in, not data read back from the
                // workbook.
                return entities;
            }
            finally
            {
                if (session != null)
                {
                    // This call is made without the cancellation token, so the session is still
                    // closed after a cancellation.
                    await _graphServiceClientFactory.GetWorkbookCloseSessionRequest<VerbRequest>(graph, details.GroupId, session.Id, false).PostAsync();
                }
            }
        }

        private async Task DeleteAsync<T>(IGraphServiceClient client, RequestDetails details, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // The transformer rewrites the options before they are applied to the rows request.
            queryOptions = _graphServiceClientFactory.Transformer.ParseQueryOptions(queryOptions);
            var req = await BuildRequestObject<T>(client, details.GroupId, queryOptions, cancellationToken);
            // BuildRequestObject has just cached the table id, so this call normally reads it from
            // the cache.
            var tableId = await GetTableId<T>(client, details.GroupId, cancellationToken);
            IWorkbookTableRowsCollectionPage rows = null;
            IWorkbookTableColumnsCollectionPage headers = null;
            WorkbookSessionInfo session = null;

            try
            {
                // The rows request was built without a session id, so the read happens outside the
                // session that is used for the deletes.
                var tasks = new Task[]
                {
                    Task.Run(async () => headers = await GetColumnHeaders<T>(client, details.GroupId, cancellationToken, tableId)),
                    Task.Run(async () => session = await _graphServiceClientFactory.GetWorkbookCreateSessionRequest<T>(client, details.GroupId).PostAsync(cancellationToken)),
                    Task.Run(async () => rows = await req.GetAsync(cancellationToken))
                };

                await Task.WhenAll(tasks);

                // If any of the three results is missing, nothing is deleted, but the session is
                // still closed.
                if (headers != null && session != null && rows != null)
                {
                    // 1) THE DELETE: Deletes a single record.
                    // ID is provided, entities is null
                    if (entities == null && !string.IsNullOrEmpty(id))
                    {
                        // A single delete removes only the first matching row index.
                        var rowIndexes = CollateRowIndexes(headers, rows, new[] { id });
                        if (rowIndexes.Any())
                        {
                            await DeleteExcelRow<T>(client, details.GroupId, rowIndexes.First(), tableId, session.Id, cancellationToken);
                        }
                    }

                    // 2) THE BATCH DELETE: Deletes a collection of records.
                    // Entities is provided, ID is null
                    if (entities != null && entities.Any())
                    {
                        // When entities are given, the id argument is not consulted. An empty,
                        // non-null collection combined with an id deletes nothing, because the
                        // first branch needs entities to be null.
                        var rowIndexes = CollateRowIndexes(headers, rows, entities.Select(e => e.Id));

                        // Indexes arrive in descending order, so each deletion leaves the
                        // positions still to be deleted unchanged. For example, with rows 2 and 5,
                        // row 5 is deleted first; deleting row 2 first would shift row 5 to 4.
                        foreach (var rowIndex in rowIndexes)
                        {
                            await DeleteExcelRow<T>(client, details.GroupId, rowIndex, tableId, session.Id, cancellationToken);
                        }
                    }
                }
            }
            finally
            {
                if (session != null)
                {
                    await _graphServiceClientFactory.GetWorkbookCloseSessionRequest<T>(client, details.GroupId, session.Id, false).PostAsync();
                }
            }
        }

        private async Task<IEnumerable<T>> GetAsync<T>(IGraphServiceClient client, RequestDetails details, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // The parsed options shape the Graph request, while the original options are applied
            // again in memory further down.
            var queries = _graphServiceClientFactory.Transformer.ParseQueryOptions(queryOptions);
            var req = await BuildRequestObject<T>(client, details.GroupId, queries, cancellationToken);
            var rows = await req.GetAsync(cancellationToken);
            // Headers come from the cache after the first call for this group and type, so later
            // reads skip the column request.
            var headers = await GetColumnHeaders<T>(client, details.GroupId, cancellationToken);
            var parseErrors = new ConcurrentBag<EntityTransformationException>();

            // Blank rows are skipped. Each remaining row is transformed on the thread pool, and
            // every task shares parseErrors, which is why a concurrent bag is used.
            IEnumerable<Task<T>> listEntities = rows.Where(r => r.IsNotEmpty()).Select(r => Task.Run(() => TransformRecord(() => _graphServiceClientFactory.Transformer.Transform<T>(r, headers), parseErrors)));
            var data = (await Task.WhenAll(listEntities)).AsEnumerable();

            // handle getById
            if (!string.IsNullOrWhiteSpace(id))
            {
                // The id filter is an exact, case-sensitive string comparison applied after every
                // row has been transformed.
                data = data.Where(e => e.Id.Equals(id));
            }

            // The in-memory queries run on the caller's original options, not on the parsed copy.
            data = RunQueries(data, queryOptions);

            if (parseErrors.Any())
            {
                // The exception carries both the parsed entities and the collected errors, so the
                // rows that did parse are not lost.
                throw new TransformationException(data, parseErrors.AsEnumerable());
            }

            return data;
        }

        private IEnumerable<int> CollateRowIndexes(IWorkbookTableColumnsCollectionPage columns, IWorkbookTableRowsCollectionPage rows, IEnumerable<string> ids)
        {
            // The id column is found by a case-insensitive comparison of the header name; its
            // Index is used as the cell position within each row.
            var colIndex = columns.FirstOrDefault(h => h.Name.Equals("Id".ToCamelCase(), StringComparison.InvariantCultureIgnoreCase))?.Index;

            if (!colIndex.HasValue)
            {
                // Without an id column, no index is produced, so callers delete nothing.
                return new List<int>();
            }

            // Each id takes the first row whose cell holds exactly that text. Ids with no match
            // become -1 and are dropped. Repeated ids yield one index, so no row is deleted twice.
            return ids.Select(id => rows.FirstOrDefault(r =>
            {
                // Only the first value array of each row is inspected.
                var v = r.Values[0][colIndex.Value];
                if (v == null)
                {
                    return false;
                }

                var str = v.ToString();
                return !string.IsNullOrWhiteSpace(str) && str == id;
            })).Select(el => el != null && el.Index.HasValue ? el.Index.Value : -1).Where(i => i > -1).Distinct().OrderByDescending(i => i);
        }

        /// <summary>
        /// With no session id, the request runs outside any workbook session.
        /// </summary>
        private async Task<IWorkbookTableRowsCollectionRequest> BuildRequestObject<T>(IGraphServiceClient graph, string groupId, QueryOptions queryOptions, CancellationToken token, string sessionId = null)
        {
            // Construct table request.
            // Needs name instead of ID due to support of multiple tables.
            var tableId = await GetTableId<T>(graph, groupId, token);

            // Construct request.
            var req = _graphServiceClientFactory.GetWorkbookTableRowsCollectionRequest<T>(graph, groupId, tableId, sessionId: sessionId);
            // The query options are attached to the rows request before it is returned.
            return AddQueryOptions(queryOptions,  req);
        }

        private async Task<IWorkbookTableColumnsCollectionPage> GetColumnHeaders<T>(IGraphServiceClient graph, string groupId, CancellationToken token, string tableId = null)
        {
            // Headers are cached per group and type under "{groupId}.{typeName}.{HEADERS}".
            var typeName = typeof(T).Name.ToCamelCase();
            var key = $"{groupId}.{typeName}.{Constants.HEADERS}";

            // On a cache hit, the tableId argument is ignored.
            if (Cache.TryGet(key, out IWorkbookTableColumnsCollectionPage headers))
            {
                return headers;
            }

            // The table id is looked up only when the caller did not supply one.
            if (string.IsNullOrEmpty(tableId))
            {
                tableId = await GetTableId<T>(graph, groupId, token);
            }

            var req = _graphServiceClientFactory.GetWorkBookColumnCollectionRequest<T>(graph, groupId, tableId);
            var results = await req.GetAsync(token);
            // The fetched headers are stored so later calls for this group and type skip the
            // request.
            Cache.AddOrUpdate(key, results);

            return results;
        }

        private async Task<string> GetTableId<T>(IGraphServiceClient graph, string groupId, CancellationToken token)
        {
            var typeName = typeof(T).Name.ToCamelCase();
            var key = $"{groupId}.{typeName}.{Constants.TABLE_ID}";

            // The table id is cached per group and type name, so repeat calls return it without a
            // Graph request.
            if (Cache.TryGet(key, out string tableId))
            {
                return await Task.FromResult(tableId);
            }

            // Construct table request.
            // Needs name instead of ID due to support of multiple tables
            var req = _graphServiceClientFactory.GetWorkbookTableCollectionRequest<T>(graph, groupId);

            // Construct request and only select the ID attribute (reduce unwanted payload)
            var tables = await req.Select("id").GetAsync(token);

            if (!tables.Any())
            {
                // A workbook without any table is reported as a missing entity, using T's
                // camel-cased name in the message.
                throw new EntityNotFoundException(string.Format(ResourceConstants.ErrorEntityTableNotFound, typeName));
            }

            // When the workbook holds several tables, the first one returned is used.
            tableId = tables.FirstOrDefault().Id;

            Cache.AddOrUpdate(key, tableId);
            return tableId;
        }

        private async Task<JObject> GetSchemaSettings(IAuthenticationProvider authenticationProvider, CancellationToken cancellationToken)
        {
            // The settings cache key is built from the group id that PrepareClient resolves from
            // the authentication provider.
            var graph = PrepareClient(out var details, authenticationProvider);

            // If it's already in the cache, return it
            var key = $"{details.GroupId}.{Constants.SETTINGS}";
            if (Cache.TryGet(key, out JObject cachedContract))
            {
                return await Task.FromResult(cachedContract);
            }
            // Settings are read through the regular get path, as rows of the Setting workbook.
            var settings = await OnGetAsync<Setting>(graph, details, null, null, cancellationToken);
            // The CONTRACT row is matched by name without regard to case.
            var contract = settings.FirstOrDefault(s => s.Name.Equals(Constants.CONTRACT, StringComparison.InvariantCultureIgnoreCase));
            if (contract != null && JsonHelper.TryParseJson(contract.Value, out var contractJObject))
            {
                // Only a successfully parsed contract is cached; when it is missing or not valid
                // JSON, null is returned and the next call queries the workbook again.
                Cache.AddOrUpdate(key, contractJObject);
                return contractJObject;
            }

            return null;
        }

        /// <summary>
        /// Actually deletes a row
        /// </summary>
        private async Task DeleteExcelRow<T>(IGraphServiceClient client, string groupId, int rowIndex, string tableId, string sessionId, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // The row is addressed by its index within the table, and the request is bound to the
            // given session.
            await _graphServiceClientFactory.GetWorkbookTableRowRequest<T>(client, groupId, tableId, rowIndex, sessionId, false).DeleteAsync(cancellationToken);
        }

        private async Task<IEnumerable<string>> GetWorkBookNamesAsync(IGraphServiceClient graph, RequestDetails details, CancellationToken cancellationToken)
        {
            // File names are cached per group under "ExcelProvider:{groupId}", shared by every
            // entity type.
            var key = $"{typeof(ExcelProvider).Name}:{details.GroupId}";

            if (Cache.TryGet(key, out IEnumerable<string> cacheEntities))
            {
                return await Task.FromResult(cacheEntities);
            }

            // Only the Name property is selected for the items in the group's data folder.
            var folder = await _graphServiceClientFactory.GetOneDriveSageDataChildrenRequest(graph, details.GroupId)
                .Select(file => file.Name)
                .GetAsync(cancellationToken);
            var results = folder.Select(item => item.Name);

            // The name list is cached, so workbooks added to the folder later stay invisible to
            // access checks until the cache entry changes.
            Cache.AddOrUpdate(key, results);
            return results;
        }
    }
}
